/*
 * Handles the project panel's mouse-up commands and the mouse moves made while settings are open.
 * MouseUpProject dispatches on the hovered field to clipboard paste, new project, image or
 * animation, open, save, play and remove. Each of these branches on MyProjectIndex (no project,
 * work project, paint project) to decide whether the new item joins MyProjectItem and which info
 * and button setters refresh the panel. Saving fills MyProjectSaveArgs, shows the dialog, then
 * writes the item's original bytes or re-encodes it. The setting handlers map the mouse through
 * scroll and zoom into image pixels, track the hover index, and move or resize MySelectRect while
 * dragging, repainting only on change.
 */
using IOSystem;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using TDDraw;
using TDDrawUser;
using TDMedia;
using TDMediaPlayer;
using System.Windows.Forms;

namespace WelsaTro
{
	/// <summary>
	/// コントロール
	/// </summary>
	public partial class WelsaTroControl : TDDrawControl
	{
		/// <summary>
		/// マウスメッセージ。
		/// プロジェクトのファイルを保存。
		/// </summary>
		private void MouseUpProjectSaveFile()
		{
			// Stays null unless the thumbnail option is selected, so the Picture Paint and
			// animation writers below may receive a null thumbnail.
			byte[] projectthumbnail = null;

			// Reset on every save so a thumbnail size from an earlier save is not kept when no
			// thumbnail is built this time.
			MyProjectThumbnailSize = 0;

			if (MyProjectFieldArray[2].Select == true)
			{
				// The thumbnail is scaled from the item's image size to fit
				// MyProjectSaveThumbnailSize and is always PNG-encoded, whatever format is being
				// saved.
				Size size = GetImageSize(MyPaintItem.ImageSize.Width, MyPaintItem.ImageSize.Height, MyProjectSaveThumbnailSize.Width, MyProjectSaveThumbnailSize.Height);

				TDDrawImage image = new TDDrawImage(size.Width, size.Height, true);

				TDDrawSurface surface = new TDDrawSurface(image);

				surface.DrawImageHighQuality(MyPaintItem.Image);

				projectthumbnail = image.ToArrayImage(ImageFormat.Png);

				if (projectthumbnail != null)
				{
					MyProjectThumbnailSize = projectthumbnail.Length;
				}
			}

			// The list is rebuilt on every save because the offered formats depend on the current
			// item's file type.
			MyProjectSaveArgs.FormatList.Clear();

			// Stays -1 for unknown file types and is stored in MyProjectSaveFormat and passed to
			// the dialog as the preselected format.
			int formatindex = -1;

			switch (MyPaintItem.FileType)
			{
				default: /* 無し */ break;

				case WelsaTroItem.File_Image: /* 画像 */
				{
					// The entries added here are numbered in order, so their positions are the
					// selectindex values that the second switch maps to encoders.
					for (int i = 0; i < MyProjectExtentionArray.Length; i++)
					{
						MyProjectSaveArgs.AddFormat(MyProjectExtentionArray[i][0], MyProjectExtentionArray[i][1], MyProjectExtentionArray[i][2]);
					}

					switch (MyPaintItem.ImageFormat)
					{
						// A format without its own entry gets an extra entry selected as index 7,
						// which matches its position only when the extension array holds seven
						// entries.
						default: MyProjectSaveArgs.AddFormat(TDDrawImage.GetFormatExtentionName(MyPaintItem.ImageFormat), TDDrawImage.GetFormatExtention(MyPaintItem.ImageFormat), MyLanguage[AnimationIndex_ImageButtonItemPos]); formatindex = 7; break;

						case TDDrawImageFormat.Bmp: formatindex = 0; break;
						case TDDrawImageFormat.Gif: formatindex = 1; break;
						case TDDrawImageFormat.Jpg: formatindex = 2; break;
						case TDDrawImageFormat.Png: formatindex = 3; break;
						case TDDrawImageFormat.Tif: formatindex = 4; break;

						case TDDrawImageFormat.Pcp: formatindex = 5; break;
						case TDDrawImageFormat.Ico: formatindex = 6; break;
					}
				}
				break;

				// Non-image types offer exactly one format, the item's own extension, so
				// formatindex is 0 and the item is later written back from its memory.
				case WelsaTroItem.File_Video:
				{
					formatindex = 0;

					MyProjectSaveArgs.AddFormat(MyLanguage[81], MyPaintItem.FileExtention, MyLanguage[AnimationIndex_SoundButtonRemove]);
				}
				break;

				case WelsaTroItem.File_Sound:
				{
					formatindex = 0;

					MyProjectSaveArgs.AddFormat(MyLanguage[81], MyPaintItem.FileExtention, MyLanguage[78]);
				}
				break;

				case WelsaTroItem.File_Gif:
				{
					formatindex = 0;

					MyProjectSaveArgs.AddFormat(MyLanguage[81], MyPaintItem.FileExtention, MyLanguage[166]);
				}
				break;

				case WelsaTroItem.File_Animation:
				{
					formatindex = 0;

					MyProjectSaveArgs.AddFormat("Two Dimensional Animation", MyPaintItem.FileExtention, MyLanguage[79]);
				}
				break;

				case WelsaTroItem.File_Various:
				{
					formatindex = 0;

					MyProjectSaveArgs.AddFormat(MyLanguage[81], MyPaintItem.FileExtention, MyLanguage[80]);
				}
				break;
			}

			MyProjectSaveFormat = formatindex;

			// Image items open the dialog with the tool default and all other items with the
			// project default; cancelling either leaves every file and state unchanged.
			if (MyPaintItem.FileType == WelsaTroItem.File_Image)
			{
				MyProjectSaveArgs.Install(false, true, false, MyProjectSaveOverrideName, TDThumbnailSaveDefault.Tool, MyPaintItem.Name, formatindex, IODirectory.GetDirectoryName(MyProjectFilePath));

				if (TDThumbnailSaveWindow.ShowDialog(MyProjectSaveArgs) == false)
				{
					return;
				}
			}
			else
			{
				MyProjectSaveArgs.Install(false, true, false, MyProjectSaveOverrideName, TDThumbnailSaveDefault.Project, MyPaintItem.Name, formatindex, IODirectory.GetDirectoryName(MyProjectFilePath));

				if (TDThumbnailSaveWindow.ShowDialog(MyProjectSaveArgs) == false)
				{
					return;
				}
			}

			string filepath = MyProjectSaveArgs.FilePath;

			int selectindex = MyProjectSaveArgs.FormatIndex;

			// The chosen path is stored before the write, so it is kept even if the save below
			// fails.
			MyProjectFilePath = filepath;

			switch (MyPaintItem.FileType)
			{
				case WelsaTroItem.File_Image: /* 画像 */
				{
					// PNG is the fallback encoder for any index not listed, such as an appended
					// index 7 chosen when it is not the original format.
					ImageFormat imageformat = ImageFormat.Png;

					switch (selectindex)
					{
						case 0: imageformat = ImageFormat.Bmp; break;
						case 1: imageformat = ImageFormat.Gif; break;
						case 2: imageformat = ImageFormat.Jpeg; break;
						case 3: imageformat = ImageFormat.Png; break;
						case 4: imageformat = ImageFormat.Tiff; break;

						// Picture Paint always goes through this converter, even when it was the
						// original format, and it is the only image path that embeds the
						// thumbnail.
						case 5: /* 変換 Picture Paint */
						{
							if (MyPaintItem.Image.SaveToPicturePaint(filepath, projectthumbnail) == true)
							{
								MyPaintItem.MustSave = false;
							}
							else
							{
								TDMessageLineWindow.ShowError(MyLanguage[87], null);
							}
						}
						return;

						case 6: /* 変換 Icon */
						{
							// Icon is converted only when the original was some other format; when
							// it was already an icon the case falls through to the raw byte write
							// below.
							if (selectindex != formatindex)
							{
								if (TDDrawIcon.SaveImageToFileIcon(filepath, MyPaintItem.Image) == true)
								{
									MyPaintItem.MustSave = false;
								}
								else
								{
									TDMessageLineWindow.ShowError(MyLanguage[87], null);
								}
								return;
							}
						}
						break;
					}

					// When the original format is kept and its encoded bytes exist, those bytes
					// are written unchanged, which avoids a lossy re-encode such as JPEG to JPEG.
					if (selectindex == formatindex && MyPaintItem.ByteArray != null) /* 同じ形式 */
					{
						try
						{
							// FileMode.Create truncates an existing file. On an exception the
							// stream is not closed here, and MustSave stays true.
							FileStream stream = new FileStream(filepath, FileMode.Create, FileAccess.ReadWrite);

							stream.Write(MyPaintItem.ByteArray, 0, MyPaintItem.ByteArray.Length);
							stream.Close();

							MyPaintItem.MustSave = false;
						}
						catch (Exception error)
						{
							TDMessageLineWindow.ShowError(MyLanguage[87], error.Message);
						}
					}
					else /* 変換 */
					{
						string errormessage = null;

						// Re-encoding goes through the decoded image; on failure errormessage
						// carries the reason to the error line.
						if (MyPaintItem.Image.SaveToFile(filepath, imageformat, ref errormessage) == true)
						{
							MyPaintItem.MustSave = false;
						}
						else
						{
							TDMessageLineWindow.ShowError(MyLanguage[87], errormessage);
						}
					}
				}
				return;

				case WelsaTroItem.File_Animation: /* アニメーション */
				{
					if (MyPaintItem.AnimationItem.SaveToFile(filepath, projectthumbnail) == true)
					{
						MyPaintItem.MustSave = false;
					}
					else
					{
						TDMessageLineWindow.ShowError(MyLanguage[87], null);
					}
				}
				return;

				default:
				{
					// Video, sound, GIF and various items are written from their in-memory source;
					// a null Memory is reported as a save error.
					if (MyPaintItem.Memory != null && MyPaintItem.Memory.SaveSource(filepath) == true)
					{
						MyPaintItem.MustSave = false;
					}
					else
					{
						TDMessageLineWindow.ShowError(MyLanguage[87], null);
					}
				}
				return;
			}
		}
		/// <summary>
		/// マウスメッセージ。
		/// プロジェクトのクリップボード、ペイントオブジェクトからのコピー。
		/// </summary>
		private bool MouseUpProjectClipboardPaintObject()
		{
			try
			{
				// Any missing, null or wrongly shaped "TDPaintObject" data throws a cast or index
				// error, which the empty catch swallows so the PNG check still runs.
				object[] textarray = (object[])Clipboard.GetData("TDPaintObject");

				bool selectimage = (bool)textarray[7];

				// A paint object whose element 7 is true is not pasted; the user only gets an
				// information message and the call counts as handled.
				if (selectimage == true)
				{
					TDMessageLineWindow.ShowInformation(MyLanguage[33], null);

					return true;
				}
			}
			catch (Exception error)
			{
			}

			if (Clipboard.ContainsData("TDImagePNG") == true)
			{
				return MouseUpProjectClipboardImagePNG();
			}

			return false;
		}
		/// <summary>
		/// マウスメッセージ。
		/// プロジェクトのクリップボード、画像オブジェクトからのコピー。
		/// </summary>
		private bool MouseUpProjectClipboardImageObject()
		{
			// A standard clipboard image is preferred over the "TDImagePNG" bytes when both are
			// present.
			if (Clipboard.ContainsImage() == true)
			{
				return MouseUpProjectClipboardImage();
			}

			if (Clipboard.ContainsData("TDImagePNG") == true)
			{
				return MouseUpProjectClipboardImagePNG();
			}

			return false;
		}
		/// <summary>
		/// マウスメッセージ。
		/// プロジェクトのクリップボード、テキストオブジェクトからのコピー。
		/// </summary>
		private bool MouseUpProjectClipboardTextObject()
		{
			if (Clipboard.ContainsData("TDImagePNG") == true)
			{
				return MouseUpProjectClipboardImagePNG();
			}

			return false;
		}
		/// <summary>
		/// マウスメッセージ。
		/// プロジェクトのクリップボード、画像からのコピー。
		/// </summary>
		private bool MouseUpProjectClipboardImage()
		{
			try
			{
				// GetImage returns null when the clipboard holds no image, which is reported as
				// not handled.
				Bitmap bitmap = (Bitmap)Clipboard.GetImage();

				if (bitmap == null)
				{
					return false;
				}

				TDDrawImage image = new TDDrawImage(bitmap, true);

				if (image == null || image.HasMemory == false)
				{
					return false;
				}

				// The image is re-encoded to PNG and the bytes are stored with the item, so a
				// later save in PNG can write them unchanged.
				WelsaTroItem item = new WelsaTroItem(image, image.Size, TDDrawImageFormat.Png, image.ToArrayImage(ImageFormat.Png));

				// An unlisted project index breaks out of the switch and the method returns false;
				// every listed case returns true.
				switch (MyProjectIndex)
				{
					default:
					break;

					// With no project open the item is added to the current MyProjectItem and the
					// view switches to the paint project through the ProjectIndex property.
					case Project_Main: /* プロジェクト無し */
					{
						MyProjectItem.AddItem(MyLanguage[164], item);

						item.MustSave = true;

						InstallItem(item);

						ProjectIndex = Project_File;

						UpdateEvent?.Invoke(WelsaTroUpdate.ProjectPaintAdd);
					}
					return true;

					// The work project holds a single item, so the item is only named and
					// installed, never added to MyProjectItem.
					case Project_Work: /* 作業場プロジェクトを開いている */
					{
						item.Name = MyLanguage[164];

						item.MustSave = true;

						InstallItem(item);

						SetProjectInfoWork();
						
						SetProjectButtonWork();

						UpdateEvent?.Invoke(WelsaTroUpdate.ProjectWorkAdd);
					}
					return true;

					case Project_File: /* ペイントプロジェクトを開いている */
					{
						MyProjectItem.AddItem(MyLanguage[164], item);

						item.MustSave = true;

						InstallItem(item);

						SetProjectInfoPaint();

						SetProjectButtonPaint();

						UpdateEvent?.Invoke(WelsaTroUpdate.ProjectPaintAdd);
					}
					return true;
				}
			}
			catch (Exception error)
			{

			}

			return false;
		}
		/// <summary>
		/// マウスメッセージ。
		/// クリップボードの画像からプロジェクトにコピー。
		/// </summary>
		private bool MouseUpProjectClipboardImagePNG()
		{
			try
			{
				// The "TDImagePNG" data is used as the stored bytes directly, so the item keeps
				// the clipboard's PNG encoding without re-encoding it.
				byte[] bytearray = (byte[])Clipboard.GetData("TDImagePNG");

				if (bytearray == null)
				{
					return false;
				}

				// The stream is read-only over the clipboard bytes; a decode failure throws and is
				// swallowed, giving false.
				TDDrawImage image = TDDrawImage.FromStream(new MemoryStream(bytearray, false));

				if (image == null || image.HasMemory == false)
				{
					return false;
				}

				WelsaTroItem item = new WelsaTroItem(image, image.Size, TDDrawImageFormat.Png, bytearray);

				switch (MyProjectIndex)
				{
					default:
					break;

					case Project_Main: /* プロジェクト無し */
					{
						MyProjectItem.AddItem(MyLanguage[164], item);

						item.MustSave = true;

						InstallItem(item);

						ProjectIndex = Project_File;

						UpdateEvent?.Invoke(WelsaTroUpdate.ProjectPaintAdd);
					}
					return true;

					case Project_Work: /* 作業場プロジェクトを開いている */
					{
						item.Name = MyLanguage[164];

						item.MustSave = true;

						InstallItem(item);

						SetProjectInfoWork();
						
						SetProjectButtonWork();

						UpdateEvent?.Invoke(WelsaTroUpdate.ProjectWorkAdd);
					}
					return true;

					case Project_File: /* ペイントプロジェクトを開いている */
					{
						MyProjectItem.AddItem(MyLanguage[164], item);

						item.MustSave = true;

						InstallItem(item);

						SetProjectInfoPaint();

						SetProjectButtonPaint();

						UpdateEvent?.Invoke(WelsaTroUpdate.ProjectPaintAdd);
					}
					return true;
				}
			}
			catch (Exception error)
			{

			}

			return false;
		}
		/// <summary>
		/// マウスメッセージ。
		/// クリップボードのテキストからプロジェクトにコピー。
		/// </summary>
		private bool MouseUpProjectClipboardText()
		{
			// Rejected before touching the clipboard, so MouseUpProjectClipboard shows its message
			// for this case.
			if (MyProjectIndex == Project_Work) /* 作業場はテキストファイルオプションが無い */
			{
				return false;
			}

			try
			{
				string text = Clipboard.GetText();

				// An empty text counts as nothing to paste.
				if (text == null || text == string.Empty)
				{
					return false;
				}

				MemoryStream stream = new MemoryStream();

				BinaryWriter writer = new BinaryWriter(stream);

				// BinaryWriter's default encoding is UTF-8 and Write(char[]) adds no length
				// prefix, so the bytes are plain UTF-8 text; for example "abc" gives 3 bytes and
				// "あ" gives 3 bytes.
				writer.Write(text.ToCharArray(), 0, text.Length);

				TDFileMemory memory = TDFileMemory.FromByteArray(stream.ToArray());

				// Built without an image and with a zero Size; the item is identified as text
				// through the ".txt" extension set next.
				WelsaTroItem item = new WelsaTroItem((byte)5, 0, memory, new Size());

				item.FileExtention = ".txt";

				switch (MyProjectIndex)
				{
					default:
					break;

					case Project_Main: /* プロジェクト無し */
					{
						MyProjectItem.AddItem(MyLanguage[102], item);

						InstallItem(item);

						ProjectIndex = Project_File;

						UpdateEvent?.Invoke(WelsaTroUpdate.ProjectPaintAdd);
					}
					return true;

					case Project_File: /* ペイントプロジェクトを開いている */
					{
						MyProjectItem.AddItem(MyLanguage[102], item);

						InstallItem(item);

						SetProjectInfoPaint();

						SetProjectButtonPaint();

						UpdateEvent?.Invoke(WelsaTroUpdate.ProjectPaintAdd);
					}
					return true;
				}
			}
			catch (Exception error)
			{

			}

			return false;
		}
		/// <summary>
		/// マウスメッセージ。
		/// プロジェクトのクリップボード。
		/// </summary>
		private void MouseUpProjectClipboard()
		{
			int messagetype = -1;

			// messagetype is set before each paste attempt and shown only when the handler returns
			// false; an unknown index shows nothing.
			switch (MyClipboardIndex)
			{
				default: /* 不明 */
				break;

				case 1: /* コピー:クリップボード画像 メッセージ:クリップボードから画像を貼り付けました。 */
				{
					messagetype = 21;

					if (MouseUpProjectClipboardImage() == true)
					{
						return;
					}
				}
				break;

				case 2: /* コピー:クリップボードテキスト メッセージ:クリップボードからテキストを貼り付けました。 */
				{
					messagetype = 22;

					if (MouseUpProjectClipboardText() == true)
					{
						return;
					}
				}
				break;

				case 3: /* コピー:PNG画像 メッセージ:クリップボードからPNG画像を貼り付けました。 */
				{
					messagetype = 21;

					if (MouseUpProjectClipboardImagePNG() == true)
					{
						return;
					}
				}
				break;

				case 4: /* コピー:ペイントオブジェクト メッセージ:ペイントオブジェクトを貼り付けました。 */
				{
					messagetype = 20;

					if (MouseUpProjectClipboardPaintObject() == true)
					{
						return;
					}
				}
				break;

				case 5: /* コピー:画像ファイルオブジェクト メッセージ:画像ファイルオブジェクトを貼り付けました。 */
				{
					messagetype = 21;

					if (MouseUpProjectClipboardImageObject() == true)
					{
						return;
					}
				}
				break;

				case 6: /* コピー:テキストファイルオブジェクト メッセージ:テキストファイルオブジェクトを貼り付けました。 */
				{
					messagetype = 22;
					if (MouseUpProjectClipboardTextObject() == true)
					{
						return;
					}
				}
				break;
			}

			if (messagetype != -1)
			{
				TDMessageLineWindow.ShowInformation(MyLanguage[messagetype], null);
			}
		}
		/// <summary>
		/// マウスメッセージ。
		/// プロジェクトの新規プロジェクト。
		/// </summary>
		private void MouseUpProjectNewProject()
		{
			// The current project is replaced without checking its items for unsaved changes.
			MyProjectItem = new WelsaTroProject();

			MyProjectItem.Name = MyLanguage[101];

			SetProjectInfoMain();

			SetProjectButtonMain();

			UpdateEvent?.Invoke(WelsaTroUpdate.ProjectMainAdd);
		}
		/// <summary>
		/// マウスメッセージ。
		/// プロジェクトの新規画像。
		/// </summary>
		private void MouseUpProjectNewImage()
		{
			switch (MyProjectIndex)
			{
				default:
				break;

				case Project_Main: /* プロジェクト無し */
				{
					// Each case builds a blank image of MyProjectNewImageSize filled with
					// MyProjectNewImageColor and no encoded bytes, so its first save always
					// re-encodes.
					WelsaTroItem item = new WelsaTroItem(new TDDrawImage(MyProjectNewImageSize.Width, MyProjectNewImageSize.Height, MyProjectNewImageColor), MyProjectNewImageSize, TDDrawImageFormat.Png, null);

					item.MustSave = true;

					MyProjectItem.AddItem(MyLanguage[164], item);

					InstallItem(item);

					ProjectIndex = Project_File;

					UpdateEvent?.Invoke(WelsaTroUpdate.ProjectPaintAdd);
				}
				break;

				case Project_Work: /* 作業場プロジェクトを開いている */
				{
					WelsaTroItem item = new WelsaTroItem(new TDDrawImage(MyProjectNewImageSize.Width, MyProjectNewImageSize.Height, MyProjectNewImageColor), MyProjectNewImageSize, TDDrawImageFormat.Png, null);

					item.MustSave = true;

					item.Name = MyLanguage[164];
					
					InstallItem(item);
					
					SetProjectInfoWork();
					
					SetProjectButtonWork();

					UpdateEvent?.Invoke(WelsaTroUpdate.ProjectWorkAdd);
				}
				break;

				case Project_File: /* ペイントプロジェクトを開いている */
				{
					WelsaTroItem item = new WelsaTroItem(new TDDrawImage(MyProjectNewImageSize.Width, MyProjectNewImageSize.Height, MyProjectNewImageColor), MyProjectNewImageSize, TDDrawImageFormat.Png, null);

					item.MustSave = true;

					MyProjectItem.AddItem(MyLanguage[164], item);

					InstallItem(item);

					SetProjectInfoPaint();
					
					SetProjectButtonPaint();

					UpdateEvent?.Invoke(WelsaTroUpdate.ProjectPaintAdd);
				}
				break;
			}
		}
		/// <summary>
		/// マウスメッセージ。
		/// プロジェクトの新規アニメーション。
		/// </summary>
		private void MouseUpProjectNewAnimation()
		{
			// The placeholder image is tagged Pcp, but FileType and FileExtention are then
			// overridden to make this an animation item.
			WelsaTroItem item = new WelsaTroItem(new TDDrawImage(MyProjectNewImageSize.Width, MyProjectNewImageSize.Height, MyProjectNewImageColor), MyProjectNewImageSize, TDDrawImageFormat.Pcp, null);

			item.MustSave = true;
			item.FileType = WelsaTroItem.File_Animation;
			item.FileExtention = ".tda";
			item.AnimationItem = new TDAnimationMain(MyProjectNewAnimationFrames, MyProjectNewAnimationTick, MyProjectNewImageSize.Width, MyProjectNewImageSize.Height, MyProjectNewImageColor);
			item.ImageColor = item.AnimationItem.Color;

			item.Duration = item.AnimationItem.Duration;

			// The animation is serialized into Memory up front; if that yields nothing, the method
			// returns before the item is added or installed.
			item.Memory = item.AnimationItem.MakeMemory();

			if (item.Memory == null || item.Memory.HasMemory == false)
			{
				return;
			}

			switch (MyProjectIndex)
			{
				default:
				break;

				case Project_Main: /* プロジェクト無し */
				{
					// Unlike the image paths, MustSave was already set at creation, so no branch
					// sets it again.
					MyProjectItem.AddItem(MyLanguage[165], item);

					InstallItem(item);

					ProjectIndex = Project_File;

					UpdateEvent?.Invoke(WelsaTroUpdate.ProjectPaintAdd);
				}
				break;

				case Project_Work: /* 作業場プロジェクトを開いている */
				{
					item.Name = MyLanguage[165];
					
					InstallItem(item);
					
					SetProjectInfoWork();
					
					SetProjectButtonWork();

					UpdateEvent?.Invoke(WelsaTroUpdate.ProjectWorkAdd);
				}
				break;

				case Project_File: /* ペイントプロジェクトを開いている */
				{
					MyProjectItem.AddItem(MyLanguage[165], item);

					InstallItem(item);

					SetProjectInfoPaint();
					
					SetProjectButtonPaint();

					UpdateEvent?.Invoke(WelsaTroUpdate.ProjectPaintAdd);
				}
				break;
			}
		}
		/// <summary>
		/// マウスメッセージ。
		/// プロジェクトを開く。
		/// </summary>
		private void MouseUpProjectOpen()
		{
			switch (MyProjectIndex)
			{
				default:
				break;

				case Project_Main: /* プロジェクト無し */
				{
					MouseUpProjectOpenMain();
				}
				break;

				case Project_Work: /* 作業場プロジェクトを開いている */
				{
					MouseUpProjectOpenWork();
				}
				break;

				case Project_File: /* ペイントプロジェクトを開いている */
				{
					MouseUpProjectOpenFile();
				}
				break;
			}
		}
		/// <summary>
		/// マウスメッセージ。
		/// プロジェクトを保存。
		/// </summary>
		private void MouseUpProjectSave()
		{
			// Work and paint projects share MouseUpProjectSaveFile, which saves only the current
			// MyPaintItem; with no project, saving is delegated to MouseUpProjectSaveMain.
			switch (MyProjectIndex)
			{
				default:
				break;

				case Project_Main: /* プロジェクト無し */
				{
					MouseUpProjectSaveMain();
				}
				break;

				case Project_Work: /* 作業場プロジェクトを開いている */
				{
					MouseUpProjectSaveFile();
				}
				break;

				case Project_File: /* ペイントプロジェクトを開いている */
				{
					MouseUpProjectSaveFile();
				}
				break;
			}
		}
		/// <summary>
		/// マウスメッセージ。
		/// プロジェクトで選択中のメモリを再生。
		/// </summary>
		private void MouseUpProjectPlay()
		{
			// File types other than video, sound and animation leave PlayerType at the args'
			// default value.
			TDMediaPlayerMemoryArgs args = new TDMediaPlayerMemoryArgs();

			switch (MyPaintItem.FileType)
			{
				case WelsaTroItem.File_Video:

					args.PlayerType = TDPlayerType.Movie;

					break;

				case WelsaTroItem.File_Sound:

					args.PlayerType = TDPlayerType.Sound;

					break;

				case WelsaTroItem.File_Animation:

					args.PlayerType = TDPlayerType.Animation;

					break;
			}

			// Requires MyPaintItem and its Memory to be non-null, because the pointer is read
			// directly.
			args.Pointer = MyPaintItem.Memory.Memory;

			TDMediaPlayerWindow.ShowDialog(args);
		}
		/// <summary>
		/// マウスメッセージ。
		/// プロジェクトの取り消し。
		/// </summary>
		private void MouseUpProjectRemove()
		{
			switch (MyProjectIndex)
			{
				default:
				break;

				case Project_Main: /* プロジェクト無し */
				{
					// With no project open, removing discards the whole project rather than an
					// item.
					MyProjectItem = null;

					SetProjectInfoMain();

					SetProjectButtonMain();

					UpdateEvent?.Invoke(WelsaTroUpdate.ProjectMainRemove);
				}
				break;

				case Project_Work: /* 作業場プロジェクトを開いている */
				{
					InstallItem(null);

					SetProjectInfoWork();

					SetProjectButtonWork();

					UpdateEvent?.Invoke(WelsaTroUpdate.ProjectWorkRemove);
				}
				break;

				case Project_File: /* ペイントプロジェクトを開いている */
				{
					// Only the paint project holds a list of items, so only here is the item taken
					// out of MyProjectItem before being uninstalled.
					MyProjectItem.RemoveItem(MyPaintItem);

					InstallItem(null);

					SetProjectInfoPaint();

					SetProjectButtonPaint();

					UpdateEvent?.Invoke(WelsaTroUpdate.ProjectPaintRemove);
				}
				break;
			}
		}
		/// <summary>
		/// マウスメッセージ。
		/// プロジェクトの設定。
		/// </summary>
		private void MouseUpProject()
		{
			// Hover 0 and 1 return without repainting; indices 3 to 5 and unlisted values do
			// nothing but still repaint.
			switch (MyHoverIndex)
			{
				case 0:
				case 1:

					{
						return;
					}

				case 2: MouseUpProjectClipboard(); break;
				case 6: MouseUpProjectNewProject(); break;
				case 7: MouseUpProjectNewImage(); break;
				case 8: MouseUpProjectNewAnimation(); break;
				case 9: MouseUpProjectOpen(); break;
				case 10: MouseUpProjectSave(); break;
				case 11: MouseUpProjectPlay(); break;
				case 12: MouseUpProjectRemove(); break;
			}

			base.UpdatePaint(false);
		}
		/// <summary>
		/// マウスメッセージ。
		/// 設定が開いている時のフィールドの場所を取得。
		/// </summary>
		/// <returns></returns>
		private int GetSettingHoverIndex()
		{
			// 0 means no field, 1 means the paint area and 2 means the clipboard preview; any
			// other value is a field ID.
			if (MyPaintItem == null)
			{
				return 0;
			}

			int x = MyMouseLocation.X;
			int y = MyMouseLocation.Y;

			// This loop runs only for index 1, so it is checked before indices 2 to 4; the first
			// field hit wins.
			for (int i = 1; i < 2; i++) /* エフェクト、CG設定 */
			{
				TDField field = MySettingFieldArray[i];

				// Right and Bottom are exclusive: for a field with PosX 10 and Right 20, x 19 hits
				// it and x 20 does not.
				if (field.Visible == true && x >= field.PosX && x < field.Right && y >= field.PosY && y < field.Bottom)
				{
					return field.ID;
				}
			}

			for (int i = 2; i < 5; i++) /* タイトル、ウィンドウ設定、ビューア設定 */
			{
				TDField field = MySettingFieldArray[i];

				if (field.Visible == true && x >= field.PosX && x < field.Right && y >= field.PosY && y < field.Bottom)
				{
					return field.ID;
				}
			}

			// The clipboard preview uses setting field 0 without its Visible flag and always
			// reports the fixed index 2 rather than the field's ID.
			if (MyClipboardImage != null && MyShowClipboard == true) /* クリップボードの画像 */
			{
				TDField filed = MySettingFieldArray[0];

				if (x >= filed.PosX && x < filed.Right && y >= filed.PosY && y < filed.Bottom)
				{
					return 2;
				}
			}

			if (MyFieldArray != null)
			{
				// MyFieldArray is laid out in scrolled content coordinates, so the scroll offset
				// is added to the mouse position before testing.
				x += MyScroll.PosX;
				y += MyScroll.PosY;

				for (int i = 0; i < MyFieldArray.Length; i++) /* フィールド */
				{
					TDField field = MyFieldArray[i];

					if (x >= field.PosX && x < field.Right && y >= field.PosY && y < field.Bottom)
					{
						return field.ID;
					}
				}
			}

			// Any point that is not over a field is treated as the paint area.
			return 1;
		}
		/// <summary>
		/// マウスメッセージ。
		/// 設定が開いている時のマウス移動カーソルの位置を設定。
		/// </summary>
		private bool MouseMoveSettingCursorLocation()
		{
			// MyZoomSize must be nonzero because it divides the offset below.
			int zoom = MyZoomSize;

			// Integer division truncates toward zero, so offsets from -zoom+1 to -1 also map to
			// pixel 0; for example mouse X 250, image X 50, scroll 0 and zoom 4 give pixel 50.
			int x = (MyMouseLocation.X - MyPaintImageLocation.X + MyScroll.PosX) / zoom;
			int y = (MyMouseLocation.Y - MyPaintImageLocation.Y + MyScroll.PosY) / zoom;

			// Returning false when the pixel has not changed lets callers skip the repaint.
			if (MyCursorLocation.X == x && MyCursorLocation.Y == y)
			{
				return false;
			}

			MyCursorLocation.X = x;
			MyCursorLocation.Y = y;

			// The display position snaps to the pixel's top-left corner in zoomed units, so pixel
			// 50 at zoom 4 is drawn at 200.
			MyCursorDisplayLocation.X = x * zoom;
			MyCursorDisplayLocation.Y = y * zoom;

			return true;
		}
		/// <summary>
		/// マウスメッセージ。
		/// 設定が開いている時のマウス移動。
		/// </summary>
		private void MouseMoveSetting(bool Activated)
		{
			int index = GetSettingHoverIndex(); /* マウス位置のフィールドの場所を取得 */

			if (MyHoverIndex == index) /* 前回と場所が同じ */
			{
				// On activation the tip and cursor are reset even though the hover index has not
				// changed.
				if (Activated == true) /* アクティブ開始 */
				{
					TDTipWindow.HideTip();

					MyDevice.Cursor = Cursors.Default;
				}
				else /* アクティブ開始ではない */
				{
					// While a selection is being made, hover moves do not move the pixel cursor.
					if (MyShowSelect == true) /* 選択中 */
					{
						return;
					}

					if (index == 1) /* 選択したフィールドはペイント */
					{
						if (MouseMoveSettingCursorLocation() == true) /* 移動カーソルの位置 */
						{
							SetInfoLocation(MyCursorLocation.X, MyCursorLocation.Y);

							base.UpdatePaint(false);
						}
					}
				}
			}
			else
			{
				// Entering a different field resets the tip and the drawn cursor first, so each
				// case only turns on what it needs.
				TDTipWindow.HideTip();

				MyShowCursor = false;

				MyShowInfoLocation = false;

				MyHoverIndex = index;

				switch (index)
				{
					case 0:
					{
						MyDevice.Cursor = Cursors.Default;
					}
					break;

					case 1: /* ペイントフォーム */
					{
						if (MyShowSelect == true || MySettingToolSelect == false)
						{
							MyDevice.Cursor = Cursors.Default;
						}
						else
						{
							// The system cursor is hidden and the control draws its own pixel
							// cursor in its place.
							MyDevice.Cursor = TDSymbolCursors.Hide;

							MyShowCursor = true;

							MyShowInfoLocation = true;

							// int.MinValue never equals a real pixel, which forces the next call
							// to treat the position as changed and refresh
							// MyCursorDisplayLocation.
							MyCursorLocation.X = int.MinValue;

							MouseMoveSettingCursorLocation();

							SetInfoLocation(MyCursorLocation.X, MyCursorLocation.Y);
						}
					}
					break;

					case 2: /* クリップボード */
					{
						ShowSettingToolTip(null, 0);
					}
					break;

					default:
					{
						if (MyHoverIndex >= 16 && MyHoverIndex <= 19) /* ビューア設定 */
						{
							// Viewer setting fields 16 to 19 map to tooltips 1 to 4; tooltip 0
							// belongs to the clipboard preview.
							ShowSettingToolTip(null, MyHoverIndex - 16 + 1);
						}

						if (MyHoverIndex >= 3 && MyHoverIndex <= 15) /* CG設定 */
						{
							ShowSettingCursorSize(MyHoverIndex);
						}
					}
					break;
				}

				base.UpdatePaint(true);
			}
		}
		/// <summary>
		/// マウスメッセージ。
		/// 設定が開いている時のマウスフォームを出る。
		/// </summary>
		private void MouseLeaveSetting()
		{
			MyShowCursor = false;

			MyShowInfoLocation = false;

			TDTipWindow.HideTip();

			// Resetting to 0 makes the next move count as a change of field, so the cursor and tip
			// are set up again on re-entry.
			MyHoverIndex = 0;

			base.UpdatePaint(true);
		}
		/// <summary>
		/// マウスメッセージ。
		/// 設定が開いている時のマウス移動中の、フィールド設定。
		/// </summary>
		private void MouseMoveDownSettingField()
		{
			if (MySettingToolSelect == true)
			{
				int zoom = MyZoomSize;

				int imagex = MyPaintImageLocation.X;
				int imagey = MyPaintImageLocation.Y;

				int scrollx = MyScroll.PosX;
				int scrolly = MyScroll.PosY;

				// MyMouseDownLocation is the drag's start pixel in image coordinates, and the
				// rectangle spans from it to the current pixel in either direction.
				int moveposx = (MyMouseLocation.X + scrollx - imagex) / zoom;
				int moveposy = (MyMouseLocation.Y + scrolly - imagey) / zoom;

				int posx = 0;
				int posy = 0;

				int width = 0;
				int height = 0;

				// For example, a start of (10,10) and a current pixel of (4,15) give X 4, Y 10,
				// width 6 and height 5; a current pixel equal to the start gives width 0, then
				// clamped to 1.
				if (moveposx > MyMouseDownLocation.X)
				{
					posx = MyMouseDownLocation.X;

					width = moveposx - posx;
				}
				else
				{
					posx = moveposx;

					width = MyMouseDownLocation.X - posx;
				}

				if (moveposy > MyMouseDownLocation.Y)
				{
					posy = MyMouseDownLocation.Y;

					height = moveposy - posy;
				}
				else
				{
					posy = moveposy;

					height = MyMouseDownLocation.Y - posy;
				}

				if (width < 1)
				{
					width = 1;
				}

				if (height < 1)
				{
					height = 1;
				}

				// SetInfoRect and the repaint run only when the rectangle actually changed.
				if (MySelectRect.X != posx || MySelectRect.Y != posy || MySelectRect.Width != width || MySelectRect.Height != height)
				{
					MySelectRect.X = posx;
					MySelectRect.Y = posy;
					MySelectRect.Width = width;
					MySelectRect.Height = height;

					SetInfoRect(MySelectRect);

					base.UpdatePaint(false);
				}
			}
		}
		/// <summary>
		/// マウスメッセージ。
		/// 設定が開いている時のマウス移動中の、長方形のサイズ移動。
		/// </summary>
		private void MouseMoveDownSettingMove()
		{
			int zoom = MyZoomSize;

			int imagex = MyPaintImageLocation.X;
			int imagey = MyPaintImageLocation.Y;

			int scrollx = MyScroll.PosX;
			int scrolly = MyScroll.PosY;

			// MyMouseDownLocation is subtracted as the grab offset inside the rectangle: offset 3
			// with the pointer at image x 20 gives X 17. The size stays the same and the position
			// is not limited to the image.
			int movex = (MyMouseLocation.X - imagex + scrollx) / zoom - MyMouseDownLocation.X;
			int movey = (MyMouseLocation.Y - imagey + scrolly) / zoom - MyMouseDownLocation.Y;

			if (MySelectRect.X != movex || MySelectRect.Y != movey)
			{
				MySelectRect.X = movex;
				MySelectRect.Y = movey;

				SetInfoRect(MySelectRect);

				base.UpdatePaint(false);
			}
		}
		/// <summary>
		/// マウスメッセージ。
		/// 設定が開いている時のマウス移動中の、左方向の長方形のサイズ移動。
		/// </summary>
		private void MouseMoveDownSettingLeft()
		{
			int zoom = MyZoomSize;

			int imagex = MyPaintImageLocation.X;

			int scrollx = MyScroll.PosX;

			int movex = (MyMouseLocation.X - imagex + scrollx) / zoom - MyMouseDownLocation.X;

			// The right edge stays at MyMouseDownImageRect.Right while the left edge follows the
			// pointer.
			int width = MyMouseDownImageRect.Right - movex;

			// The left edge cannot pass the right edge: with Right 50 and movex 55, width -5
			// becomes X 49 and width 1.
			if (width < 1)
			{
				movex = MyMouseDownImageRect.Right - 1;

				width = 1;
			}

			if (MySelectRect.X != movex || MySelectRect.Width != width)
			{
				MySelectRect.X = movex;
				MySelectRect.Width = width;

				SetInfoRect(MySelectRect);

				base.UpdatePaint(false);
			}
		}
		/// <summary>
		/// マウスメッセージ。
		/// 設定が開いている時のマウス移動中の、上方向の長方形のサイズ移動。
		/// </summary>
		private void MouseMoveDownSettingTop()
		{
			int zoom = MyZoomSize;

			int imagey = MyPaintImageLocation.Y;

			int scrolly = MyScroll.PosY;

			int movey = (MyMouseLocation.Y - imagey + scrolly) / zoom - MyMouseDownLocation.Y;

			// The bottom edge stays at MyMouseDownImageRect.Bottom, and the top is clamped one
			// pixel above it the same way as the left handler.
			int height = MyMouseDownImageRect.Bottom - movey;

			if (height < 1)
			{
				movey = MyMouseDownImageRect.Bottom - 1;

				height = 1;
			}

			if (MySelectRect.Y != movey || MySelectRect.Height != height)
			{
				MySelectRect.Y = movey;
				MySelectRect.Height = height;

				SetInfoRect(MySelectRect);

				base.UpdatePaint(false);
			}
		}
		/// <summary>
		/// マウスメッセージ。
		/// 設定が開いている時のマウス移動中の、右方向の長方形のサイズ移動。
		/// </summary>
		private void MouseMoveDownSettingRight()
		{
			int zoom = MyZoomSize;

			int imagex = MyPaintImageLocation.X;

			int scrollx = MyScroll.PosX;

			// The subtraction yields the new width directly, with X unchanged, and the width is
			// held at a minimum of 1.
			int width = (MyMouseLocation.X - imagex + scrollx) / zoom - MyMouseDownLocation.X;

			if (width < 1)
			{
				width = 1;
			}

			if (MySelectRect.Width != width)
			{
				MySelectRect.Width = width;

				SetInfoRect(MySelectRect);

				base.UpdatePaint(false);
			}
		}
		/// <summary>
		/// マウスメッセージ。
		/// 設定が開いている時のマウス移動中の、下方向の長方形のサイズ移動。
		/// </summary>
		private void MouseMoveDownSettingBottom()
		{
			int zoom = MyZoomSize;

			int imagey = MyPaintImageLocation.Y;

			int scrolly = MyScroll.PosY;

			// As with the right handler, the subtraction yields the height directly, with Y
			// unchanged, and the height is held at a minimum of 1.
			int height = (MyMouseLocation.Y - imagey + scrolly) / zoom - MyMouseDownLocation.Y;

			if (height < 1)
			{
				height = 1;
			}

			if (MySelectRect.Height != height)
			{
				MySelectRect.Height = height;

				SetInfoRect(MySelectRect);

				base.UpdatePaint(false);
			}
		}
		/// <summary>
		/// マウスメッセージ。
		/// 設定が開いている時のマウス移動中の、左上方向の長方形のサイズ移動。
		/// </summary>
		private void MouseMoveDownSettingLeftTop()
		{
			int zoom = MyZoomSize;

			int imagex = MyPaintImageLocation.X;
			int imagey = MyPaintImageLocation.Y;

			int scrollx = MyScroll.PosX;
			int scrolly = MyScroll.PosY;

			int movex = (MyMouseLocation.X - imagex + scrollx) / zoom - MyMouseDownLocation.X;
			int movey = (MyMouseLocation.Y - imagey + scrolly) / zoom - MyMouseDownLocation.Y;

			// Left and top are each clamped independently against the right and bottom edges fixed
			// at mouse down.
			int width = MyMouseDownImageRect.Right - movex;
			int height = MyMouseDownImageRect.Bottom - movey;

			if (width < 1)
			{
				movex = MyMouseDownImageRect.Right - 1;

				width = 1;
			}

			if (height < 1)
			{
				movey = MyMouseDownImageRect.Bottom - 1;

				height = 1;
			}

			if (MySelectRect.X != movex || MySelectRect.Width != width || MySelectRect.Y != movey || MySelectRect.Height != height)
			{
				MySelectRect.X = movex;
				MySelectRect.Y = movey;
				MySelectRect.Width = width;
				MySelectRect.Height = height;

				SetInfoRect(MySelectRect);

				base.UpdatePaint(false);
			}
		}
		/// <summary>
		/// マウスメッセージ。
		/// 設定が開いている時のマウス移動中の、左下方向の長方形のサイズ移動。
		/// </summary>
		private void MouseMoveDownSettingLeftBottom()
		{
			int zoom = MyZoomSize;

			int imagex = MyPaintImageLocation.X;
			int imagey = MyPaintImageLocation.Y;

			int scrollx = MyScroll.PosX;
			int scrolly = MyScroll.PosY;

			int movex = (MyMouseLocation.X - imagex + scrollx) / zoom - MyMouseDownLocation.X;

			int width = MyMouseDownImageRect.Right - movex;

			// The vertical value is used as the height, as in the bottom handler, while the
			// horizontal part follows the left handler.
			int movey = (MyMouseLocation.Y - imagey + scrolly) / zoom - MyMouseDownLocation.Y;

			if (width < 1)
			{
				movex = MyMouseDownImageRect.Right - 1;

				width = 1;
			}

			if (movey < 1)
			{
				movey = 1;
			}

			if (MySelectRect.X != movex || MySelectRect.Width != width || MySelectRect.Height != movey)
			{
				MySelectRect.X = movex;
				MySelectRect.Width = width;
				MySelectRect.Height = movey;

				SetInfoRect(MySelectRect);

				base.UpdatePaint(false);
			}
		}
		/// <summary>
		/// マウスメッセージ。
		/// 設定が開いている時のマウス移動中の、右上方向の長方形のサイズ移動。
		/// </summary>
		private void MouseMoveDownSettingRightTop()
		{
			int zoom = MyZoomSize;

			int imagex = MyPaintImageLocation.X;
			int imagey = MyPaintImageLocation.Y;

			int scrollx = MyScroll.PosX;
			int scrolly = MyScroll.PosY;

			int movey = (MyMouseLocation.Y - imagey + scrolly) / zoom - MyMouseDownLocation.Y;

			// The horizontal value is used as the width, as in the right handler, while the
			// vertical part follows the top handler with its bottom edge fixed.
			int movex = (MyMouseLocation.X - imagex + scrollx) / zoom - MyMouseDownLocation.X;

			int height = MyMouseDownImageRect.Bottom - movey;

			if (movex < 1)
			{
				movex = 1;
			}

			if (height < 1)
			{
				movey = MyMouseDownImageRect.Bottom - 1;

				height = 1;
			}

			if (MySelectRect.Y != movey || MySelectRect.Width != movex || MySelectRect.Height != height)
			{
				MySelectRect.Y = movey;
				MySelectRect.Width = movex;
				MySelectRect.Height = height;

				SetInfoRect(MySelectRect);

				base.UpdatePaint(false);
			}
		}
	}
}
