/*
 * Describes one file being handled: its type, name and extension, an optional image with its
 * bytes, file memory, duration and display size, and a bit set of accepted file types. The Install
 * methods reset or fill these fields together for an image, an animation or any type.
 * EqualsFileType matches a type exactly when no flags are set, and otherwise by flag.
 */
using System;
using System.Drawing;
using IOSystem;
using TDDraw;
using TDMedia;
namespace WelsaTro
{
	public class WelsaTroArgs
	{
		/// <summary>
		/// Each constant is one bit of Flags, one per accepted file type.
		/// </summary>
		private const byte	Flag_UseImage = 0x01;
		private const byte	Flag_UseVideo = 0x02;
		private const byte	Flag_UseSound = 0x04;
		private const byte	Flag_UseGif = 0x08;
		private const byte	Flag_UseAnimation = 0x10;
		private const byte	Flag_UseVarious = 0x20;

		public byte Flags;

		public byte FileType;

		public string Name;
		public string Extention;

		public TDDrawImage Image;
		public byte[] ImageByteArray;
		public TDDrawImageFormat ImageFormat;

		public TDFileMemory Memory;

		public long Duration;
		public Size DisplaySize;

		public WelsaTroArgs()
		{
		}
		public bool UseImage
		{
			get
			{
				if ((Flags & Flag_UseImage) != 0)
					return true;
				else
					return false;
			}
			set
			{
				if (value == UseImage)
					return;

				// The XOR runs only when the value differs from the current one, so it sets or
				// clears the bit instead of blindly flipping it.
				Flags ^= Flag_UseImage;
			}
		}
		public bool UseVideo
		{
			get
			{
				if ((Flags & Flag_UseVideo) != 0)
					return true;
				else
					return false;
			}
			set
			{
				if (value == UseVideo)
					return;

				Flags ^= Flag_UseVideo;
			}
		}
		public bool UseSound
		{
			get
			{
				if ((Flags & Flag_UseSound) != 0)
					return true;
				else
					return false;
			}
			set
			{
				if (value == UseSound)
					return;

				Flags ^= Flag_UseSound;
			}
		}
		public bool UseGif
		{
			get
			{
				if ((Flags & Flag_UseGif) != 0)
					return true;
				else
					return false;
			}
			set
			{
				if (value == UseGif)
					return;

				Flags ^= Flag_UseGif;
			}
		}
		public bool UseAnimation
		{
			get
			{
				if ((Flags & Flag_UseAnimation) != 0)
					return true;
				else
					return false;
			}
			set
			{
				if (value == UseAnimation)
					return;

				Flags ^= Flag_UseAnimation;
			}
		}
		public bool UseVarious
		{
			get
			{
				if ((Flags & Flag_UseVarious) != 0)
					return true;
				else
					return false;
			}
			set
			{
				if (value == UseVarious)
					return;

				Flags ^= Flag_UseVarious;
			}
		}
		/// <summary>
		/// Reports ColorKey when there is no image.
		/// </summary>
		public TDDrawMode ImageMode
		{
			get
			{
				if (Image == null)
					return TDDrawMode.ColorKey;

				return Image.GetDrawMode();
			}
		}
		/// <summary>
		/// With Flags 0, the stored FileType must match exactly. Otherwise any type whose flag is
		/// set matches; for example, Flags 0x05 accepts File_Image and File_Sound. Types outside
		/// the six known ones never match in flag mode.
		/// </summary>
		public bool EqualsFileType(byte FileType)
		{
			if (Flags == 0)
			{
				if (this.FileType != FileType)
					return false;
			}
			else
			{
				switch (FileType)
				{
					case WelsaTroItem.File_Image:
						if (UseImage == false)
							return false;
						break;

					case WelsaTroItem.File_Video:
						if (UseVideo == false)
							return false;
						break;

					case WelsaTroItem.File_Sound:
						if (UseSound == false)
							return false;
						break;

					case WelsaTroItem.File_Gif:
						if (UseGif == false)
							return false;
						break;

					case WelsaTroItem.File_Animation:
						if (UseAnimation == false)
							return false;
						break;

					case WelsaTroItem.File_Various:
						if (UseVarious == false)
							return false;
						break;

					default:
						return false;
				}
			}

			return true;
		}
		/// <summary>
		/// Returns null for a null or empty array and when the block cannot be created.
		/// </summary>
		public TDFileMemory MakeMemory(byte[] ByteArray)
		{
			if (ByteArray == null || ByteArray.Length == 0)
				return null;

			TDFileMemory Item = TDFileMemory.FromByteArray(ByteArray);

			if (Item == null || Item.HasMemory == false)
				return null;

			return Item;
		}
		/// <summary>
		/// Resets every field except Flags to describe an image given only as bytes; Image stays
		/// null.
		/// </summary>
		public void InstallImage(byte[] ImageByteArray)
		{
			Name = null;
			Extention = null;

			FileType = WelsaTroItem.File_Image;

			Image = null;
			this.ImageByteArray = ImageByteArray;

			Memory = null;

			Duration = 0;
			DisplaySize = new Size();
		}
		/// <summary>
		/// Marks the file as an animation and clears Image and Memory, keeping Name, Extention,
		/// ImageByteArray, Duration and DisplaySize.
		/// </summary>
		public void InstallAnimation()
		{
			FileType = WelsaTroItem.File_Animation;
			Image = null;
			Memory = null;
		}
		/// <summary>
		/// Name and Extention are taken from Url via IOFile; both become null when Url is null or
		/// empty.
		/// </summary>
		public void InstallAnimation(string Url, TDDrawImage Image, byte[] ImageByteArray, TDFileMemory Memory, long Duration, Size DisplaySize)
		{
			if (Url == null || Url == string.Empty)
			{
				Name = null;
				Extention = null;
			}
			else
			{
				Name = IOFile.GetFileNameWithoutExtension(Url);
				Extention = IOFile.GetExtension(Url);
			}

			FileType = WelsaTroItem.File_Animation;

			this.Image = Image;
			this.ImageByteArray = ImageByteArray;

			this.Memory = Memory;

			this.Duration = Duration;
			this.DisplaySize = DisplaySize;
		}
		/// <summary>
		/// Same as the full InstallAnimation, but the caller supplies the file type.
		/// </summary>
		public void InstallMemory
			(
				byte FileType,
				string Url,
				TDDrawImage Image,
				byte[] ImageByteArray,
				TDFileMemory Memory,
				long Duration,
				Size DisplaySize
			)
		{
			if (Url == null || Url == string.Empty)
			{
				Name = null;
				Extention = null;
			}
			else
			{
				Name = IOFile.GetFileNameWithoutExtension(Url);
				Extention = IOFile.GetExtension(Url);
			}

			this.FileType = FileType;

			this.Image = Image;
			this.ImageByteArray = ImageByteArray;

			this.Memory = Memory;

			this.Duration = Duration;
			this.DisplaySize = DisplaySize;
		}
	}
}
