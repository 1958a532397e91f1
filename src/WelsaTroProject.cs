/*
 * Holds a project's named items and image groups, and reads and writes them as binary files. Items
 * and groups live in ItemDictionary and ImageGroupDictionary; AddItem and AddImageGroup give them
 * unique keys, and each add, remove or rename sets MustSave. Save writes a "TDPP" project file and
 * SaveCollection writes a "TDPC" collection. Both leave a size slot that is patched after writing,
 * and both can run in a measure-only mode that fills FileSize instead. The static Load checks the
 * tag. It either reads a project, delegating items and groups to WelsaTroItem.Load and
 * WelsaTroImageGroup.Load through the shared Reader, or hands off to LoadCollection.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using IOSystem;
using TDDraw;
using TDMedia;

namespace WelsaTro
{
    public class WelsaTroProject
    {

  // Variable

        public int Error;
        /// <summary>
        /// The byte count from the last measure-only Save or SaveCollection.
        /// </summary>
        public long FileSize;
        /// <summary>
        /// Reset to zero at the start of each save.
        /// </summary>
        public int ImageIndex;
        public string Name;
        /// <summary>
        /// Set while a save runs and exposed to the item and group Save methods, which receive this
        /// project.
        /// </summary>
        public IOBinaryWriter Writer;
        /// <summary>
        /// Set while Load runs and exposed in the same way to the item and group loaders.
        /// </summary>
        public IOBinaryReader Reader;
        public WelsaTroItem PreviewItem;
        /// <summary>
        /// The preview bytes read by Load; Save writes from PreviewItem instead.
        /// </summary>
        public byte[] PreviewByteArray;
        /// <summary>
        /// Load-time lists. After items and groups are read, Load resolves each item's IndexGroup
        /// against ImageGroupList and then clears both lists; LoadError and LoadReadError clear
        /// them too.
        /// </summary>
        public List<WelsaTroItem> ImageList;
        public List<WelsaTroImageGroup> ImageGroupList;
        /// <summary>
        /// Starts true, so a new project counts as unsaved until a file save succeeds.
        /// </summary>
        public bool MustSave = true;
        public Dictionary<string, WelsaTroItem> ItemDictionary;
        public Dictionary<string, WelsaTroImageGroup> ImageGroupDictionary;
        /// <summary>
        /// SaveError_ and LoadError_ codes share the Error field; zero means no save error.
        /// </summary>
        public const int SaveError_Nothing = 0;
        public const int SaveError_Create = 1;
        public const int SaveError_Write = 2;

        public const int LoadError_Open = 1;
        public const int LoadError_Header = 2;
        public const int LoadError_Version = 3;
        public const int LoadError_Read = 4;

        /// <summary>
        /// The only version that Load and LoadCollection accept, and the one both save methods
        /// write.
        /// </summary>
        public const byte VersionDefault = 1;
        public const byte CollectionVersionDefault = 1;

        public WelsaTroProject()
        {

            ImageList = new List<WelsaTroItem>();
            ImageGroupList = new List<WelsaTroImageGroup>();
            ItemDictionary = new Dictionary<string, WelsaTroItem>();
            ImageGroupDictionary = new Dictionary<string, WelsaTroImageGroup>();

        }

  // Private

        private bool RemoveSelectImageItem(WelsaTroImageItem Item)
        {
            // The predicate for List.RemoveAll in RemoveItem, where Select marks the entries to
            // drop.
            return Item.Select;
        }

  // Public

        public int GetItemCount(int FileType)
        {
            if (ItemDictionary.Count == 0)
                return 0;
            int Count = 0;
            foreach (WelsaTroItem PaintItem in ItemDictionary.Values)
                if (PaintItem.FileType == FileType)
                    ++Count;
            return Count;
        }

        public long GetFileSize()
        {
            if (ItemDictionary.Count == 0)
                return 0;
            // The total of FileByteSize over all items, whatever their type.
            long ByteSize = 0;
            foreach (WelsaTroItem PaintItem in ItemDictionary.Values)
                ByteSize += PaintItem.FileByteSize;
            return ByteSize;
        }

        public long GetMemorySize()
        {
            if (ItemDictionary.Count == 0)
                return 0;
            long ByteSize = 0;
            foreach (WelsaTroItem PaintItem in ItemDictionary.Values)
                ByteSize += PaintItem.MemoryByteSize;
            return ByteSize;
        }

        /// <summary>
        /// Sums undo-restore sizes of image items (File_Image) only; other file types carry no
        /// Restore data here.
        /// </summary>
        public long GetRestoreSize()
        {
            if (ItemDictionary.Count == 0)
                return 0;
            long ByteSize = 0;
            foreach (WelsaTroItem PaintItem in ItemDictionary.Values)
                if (PaintItem.FileType == WelsaTroItem.File_Image)
                    ByteSize += PaintItem.Restore.Size;
            return ByteSize;
        }

        public long GetRestoreSize(WelsaTroItem PaintItem)
        {
            if (ItemDictionary.Count == 0)
                return 0;
            long ByteSize = 0;
            // The same sum as GetRestoreSize() but leaving out PaintItem's own restore data.
            foreach (WelsaTroItem PaintItemValue in ItemDictionary.Values)
                if ((PaintItemValue != PaintItem) && (PaintItemValue.FileType == WelsaTroItem.File_Image))
                    ByteSize += PaintItemValue.Restore.Size;
            return ByteSize;
        }

        public WelsaTroItem GetPaintItem(TDDrawImage Image, byte[] ByteArray)
        {
            // Non-empty bytes select byte comparison only; there is no fallback to image
            // comparison even when no bytes match.
            if ((ByteArray != null) && (ByteArray.Length > 0))
            {
                foreach (WelsaTroItem PaintItem in ItemDictionary.Values)
                    if ((PaintItem.FileType == WelsaTroItem.File_Image) && PaintItem.IsEqualByteArray(ByteArray))
                        return PaintItem;
                return null;
            }
            else
                if (Image == null)
                    return null;
            // Compares pixels via EqualImage and skips items whose decoded Image is null; the
            // first match wins.
            foreach (WelsaTroItem PaintItem in ItemDictionary.Values)
                if ((PaintItem.FileType == WelsaTroItem.File_Image) && (PaintItem.Image != null) && PaintItem.Image.EqualImage(Image))
                    return PaintItem;
            return null;
        }

        public WelsaTroItem GetPaintItem(byte FileType, TDFileMemory Memory)
        {
            // Returns the first item of the given type whose memory IsEquals the argument, or null
            // when none matches.
            foreach (WelsaTroItem PaintItem in ItemDictionary.Values)
                if ((PaintItem.FileType == FileType) && (PaintItem.Memory != null) && PaintItem.Memory.IsEquals(Memory))
                    return PaintItem;
            return null;
        }

        public void RemoveRestore(WelsaTroItem PaintItem)
        {
            if (ItemDictionary.Count == 0)
                return;
            // Clears the restore data of every image item except PaintItem, which keeps its own.
            foreach (WelsaTroItem PaintItemValue in ItemDictionary.Values)
                if ((PaintItemValue != PaintItem) && (PaintItemValue.FileType == WelsaTroItem.File_Image))
                    PaintItemValue.Restore.Clear();
        }

        public void AddItem(string Name, WelsaTroItem Item)
        {
            // A null or empty name, or a null item, is ignored silently.
            if ((Name == string.Empty) || (Name == null) || (Item == null))
                return;
            string KeyName = Name;
            int i = 1;
            MustSave = true;
            Item.MustSave = true;
            // Probes Name, then "Name (1)", "Name (2)" and so on until a key is free. Example:
            // with "Sky" and "Sky (1)" taken, adding "Sky" stores the item as "Sky (2)" and writes
            // that key into Item.Name.
            while (true)
            {
                if (!ItemDictionary.ContainsKey(KeyName))
                {
                    Item.Name = KeyName;
                    ItemDictionary[KeyName] = Item;
                    return;
                }
                KeyName = Name + " (" + i + ")";
                ++i;
            }
        }
        public void RemoveItem(WelsaTroItem Item)
        {
            if (Item == null)
                return;
            MustSave = true;
            // Removal goes by Item.Name, so the name must still match the dictionary key.
            ItemDictionary.Remove(Item.Name);
            // Only image items are unlinked from the preview and the groups; other types just drop
            // their Memory reference.
            if (Item.FileType != WelsaTroItem.File_Image)
            {
                Item.Memory = null;
                return;
            }
            if (PreviewItem == Item)
                PreviewItem = null;
            // Select doubles as a removal mark. Every entry in every group is overwritten, so
            // existing selections are lost, and RemoveAll then drops the marked entries from the
            // groups that held the item.
            foreach (WelsaTroImageGroup ImageGroup in ImageGroupDictionary.Values)
            {
                bool Remove = false;
                foreach (WelsaTroImageItem ImageGroupItem in ImageGroup.ItemList)
                    if (ImageGroupItem.Item == Item)
                    {
                        ImageGroupItem.Select = true;
                        Remove = true;
                    }
                    else
                        ImageGroupItem.Select = false;
                if (Remove)
                    ImageGroup.ItemList.RemoveAll(RemoveSelectImageItem);
            }
        }

        public void AddImageGroup(string Name, WelsaTroImageGroup Item)
        {
            if ((Name == string.Empty) || (Name == null) || (Item == null))
                return;
            string KeyName = Name;
            int i = 1;
            MustSave = true;
            while (true)
            {
                if (!ImageGroupDictionary.ContainsKey(KeyName))
                {
                    Item.Name = KeyName;
                    ImageGroupDictionary[KeyName] = Item;
                    return;
                }
                KeyName = Name + " (" + i + ")";
                ++i;
            }
        }
        public void RemoveImageGroup(WelsaTroImageGroup Item)
        {
            if (Item == null)
                return;
            MustSave = true;
            ImageGroupDictionary.Remove(Item.Name);
            // Each entry's item loses one Reference count; the entries themselves stay in the
            // removed group's list.
            foreach (WelsaTroImageItem ImageGroupItem in Item.ItemList)
                --ImageGroupItem.Item.Reference;
        }

        public void RenameImageGroup(string Name, WelsaTroImageGroup Item)
        {
            if ((Item == null) || (Name == null) || (Name == string.Empty))
                return;
            MustSave = true;
            // Re-keys the group under the new name; any group already stored under that name is
            // replaced in the dictionary.
            ImageGroupDictionary.Remove(Item.Name);
            Item.Name = Name;
            ImageGroupDictionary[Name] = Item;
        }

  // Load

        public bool LoadReadError()
        {
            // The bool-returning form of LoadError, always using LoadError_Read; it closes and
            // drops the reader and clears the load-time lists.
            Reader.Close();
            Reader = null;
            ImageList.Clear();
            ImageGroupList.Clear();
            Error = LoadError_Read;
            return false;
        }

        /// <summary>
        /// Returns the project itself, so Load and LoadCollection can return it directly with Error
        /// set.
        /// </summary>
        public WelsaTroProject LoadError(int Index)
        {
            Reader.Close();
            Reader = null;
            ImageList.Clear();
            ImageGroupList.Clear();
            Error = Index;
            return this;
        }

  // Save

        public bool SaveError(int Index)
        {
            // Releases the writer, records the code in Error and returns false for the save
            // methods to pass back.
            Writer.Release();
            Writer = null;
            Error = Index;
            return false;
        }

        public bool Save(bool UseSize, string FilePath)
        {
            Error = SaveError_Nothing;
            ImageIndex = 0;
            // In measure-only mode (UseSize), Create is skipped and the writer's Size later
            // supplies FileSize.
            Writer = new IOBinaryWriter(1000000);
            if (!UseSize && !Writer.Create(FilePath))
                return SaveError(SaveError_Create);
            // The header is the four-char tag, an Int64 total-size slot (zero for now, patched at
            // the end), the version byte, and then the preview.
            Writer.SetStringFourChar("TDPP");
            Writer.SetInt64(0);
            Writer.SetUInt8(VersionDefault);
            // With no preview, an Int32 zero fills the slot that Load reads with GetByteArray.
            if (PreviewItem == null)
                Writer.SetInt32(0);
            else
                Writer.SetByteArray(PreviewItem.ByteArray);
            if (Writer.HasError)
                return SaveError(SaveError_Write);
            // Groups are numbered in dictionary order before any item is saved, so Index is
            // already set when each item's Save runs.
            int GroupIndex = 0;
            foreach (WelsaTroImageGroup Group in ImageGroupDictionary.Values)
                Group.Index = GroupIndex++;
            Writer.SetInt32(ItemDictionary.Count);
            foreach (WelsaTroItem PaintItem in ItemDictionary.Values)
                if (!PaintItem.Save(this))
                    return false;
            Writer.SetInt32(ImageGroupDictionary.Count);
            foreach (WelsaTroImageGroup ImageGroup in ImageGroupDictionary.Values)
                if (!ImageGroup.Save(this))
                    return false;
            // Measure-only mode records the byte count and discards the writer without touching
            // MustSave.
            if (UseSize)
            {
                FileSize = Writer.Size;
                Writer.Release();
                Writer = null;
                return true;
            }
            // Offset 4 lies just past the four-char tag; Load compares this Int64 with the actual
            // file size.
            Writer.SetPosition(4);
            Writer.SetInt64(Writer.Size);
            if (Writer.HasError)
                return SaveError(SaveError_Write);
            Writer.Close();
            Writer = null;
            // The clean flags are cleared only after the whole write has succeeded.
            MustSave = false;
            foreach (WelsaTroItem PaintItem in ItemDictionary.Values)
                PaintItem.MustSave = false;
            return true;
        }

        public bool SaveCollection(bool UseSize, string FilePath)
        {
            Error = SaveError_Nothing;
            ImageIndex = 0;
            Writer = new IOBinaryWriter(1000000);
            if (!UseSize && !Writer.Create(FilePath))
                return SaveError(SaveError_Create);
            // The collection layout is tag, size slot, version and item count, then each item as
            // type, name, extension, format byte, size, duration and data. The preview item goes
            // first and is skipped in the loop, so it is written once.
            Writer.SetStringFourChar("TDPC");
            Writer.SetInt64(0);
            Writer.SetUInt8(VersionDefault);
            Writer.SetInt32(ItemDictionary.Count);
            if (PreviewItem != null)
            {
                Writer.SetUInt8(PreviewItem.FileType);
                Writer.SetString(PreviewItem.Name);
                Writer.SetString(PreviewItem.FileExtention);
                Writer.SetUInt8((byte)PreviewItem.ImageFormat);
                Writer.SetSize(PreviewItem.ImageSize);
                Writer.SetInt64(PreviewItem.Duration);
                Writer.SetByteArray(PreviewItem.ByteArray);
                if (Writer.HasError)
                    return SaveError(SaveError_Write);
            }
            foreach (WelsaTroItem PaintItem in ItemDictionary.Values)
                if (PaintItem != PreviewItem)
                {
                    Writer.SetUInt8(PaintItem.FileType);
                    Writer.SetString(PaintItem.Name);
                    Writer.SetString(PaintItem.FileExtention);
                    Writer.SetUInt8((byte)PaintItem.ImageFormat);
                    Writer.SetSize(PaintItem.ImageSize);
                    Writer.SetInt64(PaintItem.Duration);
                    // Items with file memory write an Int32 length and then the raw bytes; the
                    // rest write their byte array. LoadCollection reads image entries with
                    // GetByteArray and all other types as a length plus raw memory.
                    if (PaintItem.Memory != null)
                    {
                        Writer.SetInt32((int)PaintItem.Memory.ByteSize);
                        Writer.SetMemory(PaintItem.Memory.InternalMemory, 0, PaintItem.Memory.ByteSize);
                    }
                    else
                        Writer.SetByteArray(PaintItem.ByteArray);
                    if (Writer.HasError)
                        return SaveError(SaveError_Write);
                }
            if (UseSize)
            {
                FileSize = Writer.Size;
                Writer.Release();
                Writer = null;
                return true;
            }
            Writer.SetPosition(4);
            Writer.SetInt64(Writer.Size);
            if (Writer.HasError)
                return SaveError(SaveError_Write);
            Writer.Close();
            Writer = null;
            MustSave = false;
            foreach (WelsaTroItem PaintItem in ItemDictionary.Values)
                PaintItem.MustSave = false;
            return true;
        }

        public WelsaTroProject LoadCollection(IOBinaryReader Reader)
        {
            // Called by Load after the TDPC tag, so the reader is positioned at the size slot.
            long FS = Reader.GetInt64();
            if (FS != Reader.Size)
                return LoadError(LoadError_Header);
            byte Version = Reader.GetUInt8();
            if (Version != VersionDefault)
                return LoadError(LoadError_Version);
            int Count = Reader.GetInt32();
            // A negative count is rejected; zero yields an empty project.
            if (Count < 0)
                return LoadError(LoadError_Header);
            for (int i = 0; i < Count; ++i)
            {
                byte FileType = Reader.GetUInt8();
                string Name = Reader.GetString();
                string FileExt = Reader.GetString();
                TDDrawImageFormat Format = (TDDrawImageFormat)Reader.GetUInt8();
                Size ImageSize = Reader.GetSize();
                long Duration = Reader.GetInt64();
                WelsaTroItem PaintItem;
                switch (FileType)
                {
                    // Image entries keep their stored bytes and a null TDDrawImage.
                    case WelsaTroItem.File_Image:
                        byte[] FileRead = Reader.GetByteArray();
                        if (Reader.HasError)
                            return LoadError(LoadError_Read);
                        PaintItem = new WelsaTroItem((TDDrawImage)null, ImageSize, Format, FileRead);
                        break;
                    default:
                        int ByteSize = Reader.GetInt32();
                        // Non-image data must be at least one byte long.
                        if ((ByteSize < 1) || Reader.HasError)
                            return LoadError(LoadError_Read);
                        TDFileMemory FileMemoryRead = new TDFileMemory(ByteSize);
                        if ((FileMemoryRead == null) || !FileMemoryRead.HasMemory)
                            return LoadError(LoadError_Read);
                        Reader.GetMemory(FileMemoryRead.InternalMemory, 0, ByteSize);
                        if (Reader.HasError)
                            return LoadError(LoadError_Read);
                        PaintItem = new WelsaTroItem(FileType, Duration, FileMemoryRead, ImageSize);
                        break;
                }
                PaintItem.Name = Name;
                PaintItem.FileExtention = FileExt;
                // Keyed by the stored name, so a repeated name overwrites the earlier entry.
                ItemDictionary[Name] = PaintItem;
            }
            // Closes the reader passed in, which Load also stored in this.Reader.
            Reader.Close();
            this.Reader = null;
            return this;
        }

  // Static

        public static WelsaTroProject Load(string FilePath)
        {
            WelsaTroProject Project = new WelsaTroProject();
            // The project name comes from the file name, without its extension.
            Project.Name = IOFile.GetFileNameWithoutExtension(FilePath);
            IOBinaryReader Reader = new IOBinaryReader(1000000);
            // Stored on the project before opening, so LoadError can close it and the item and
            // group loaders can read through it.
            Project.Reader = Reader;
            if (!Reader.Open(FilePath))
                return Project.LoadError(LoadError_Open);
            string Check = Reader.GetStringFourChar();
            if (Check != "TDPP")
            {
                // A TDPC tag switches to the collection reader; any other tag is a header error.
                if (Check == "TDPC")
                    return Project.LoadCollection(Reader);
                return Project.LoadError(LoadError_Header);
            }
            long FS = Reader.GetInt64();
            if (FS != Reader.Size)
                return Project.LoadError(LoadError_Header);
            byte Version = Reader.GetUInt8();
            if (Version != VersionDefault)
                return Project.LoadError(LoadError_Version);
            if (Reader.HasError)
                return Project.LoadError(LoadError_Read);
            // Only a null array or a reader error fails here.
            byte[] PreviewArray = Reader.GetByteArray();
            if ((PreviewArray == null) || Reader.HasError)
                return Project.LoadError(LoadError_Read);
            Project.PreviewByteArray = PreviewArray;
            int Count = Reader.GetInt32();
            if (Count < 0)
                return Project.LoadError(LoadError_Read);
            for (int i = 0; i < Count; ++i)
            {
                WelsaTroItem PaintItem = WelsaTroItem.Load(Project);
                if (PaintItem == null)
                    return Project;
                Project.ItemDictionary[PaintItem.Name] = PaintItem;
            }
            int GroupCount = Reader.GetInt32();
            if (GroupCount < 0)
                return Project.LoadError(LoadError_Read);
            for (int i = 0; i < GroupCount; ++i)
            {
                WelsaTroImageGroup ImageGroup = WelsaTroImageGroup.Load(Project);
                if (ImageGroup == null)
                    return Project;
                Project.ImageGroupDictionary[ImageGroup.Name] = ImageGroup;
            }
            // IndexGroup -1 means no group. Any other value indexes ImageGroupList, and
            // out-of-range values fail the load. Example: with three groups in the list,
            // IndexGroup 2 links the third group and 3 fails.
            foreach (WelsaTroItem PaintItem in Project.ImageList)
                if (PaintItem.IndexGroup != -1)
                {
                    if ((PaintItem.IndexGroup < 0) || (PaintItem.IndexGroup >= Project.ImageGroupList.Count))
                        return Project.LoadError(LoadError_Read);
                    PaintItem.ImageGroup = Project.ImageGroupList[PaintItem.IndexGroup];
                }
            Reader.Close();
            Project.Reader = null;
            // The load-time lists are no longer needed once the groups are linked.
            Project.ImageList.Clear();
            Project.ImageGroupList.Clear();
            return Project;
        }
    }
}
