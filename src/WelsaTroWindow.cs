/*
 * Hosts an image and media editor window made of a main frame, a tool bar, one shared picture
 * control and six side panels (project, setting, paint, image, text, animation), of which one at a
 * time fills the splitter. Run starts it standalone: it loads a project or a single file from the
 * command line and saves global values on exit. ShowDialog runs one reused instance as a modal
 * dialog: it takes a WelsaTroArgs item, lets the user edit it and writes the result back into the
 * same args on Apply. Events from the picture control and the project panel arrive here and are
 * passed on to the panels, after which UpdateToolButton enables tools by the current item's file
 * type.
 */
using System;
using System.IO;
using System.Resources;
using System.Drawing;
using System.Drawing.Imaging;
using Microsoft.Win32;
using System.Windows.Forms;
using TDDraw;
using TDDrawUser;
using IOSystem;
using System.Security.Principal;

namespace WelsaTro
{
	/// <summary>
	/// One instance exists per window. The dialog instance is kept in MyPaintWindow and reused
	/// across ShowDialog calls, while Run builds a separate standalone instance.
	/// </summary>
	public class WelsaTroWindow
	{
		#region Symbol

		/// <summary>
		/// Symbol values serve as tool-button IDs in MainControl_ToolClickEvent. Values 0 to 4 also
		/// serve as the picture's DisplayIndex, which names the side panel being shown.
		/// </summary>
		private const int Symbol_Project = 0;

		private const int Symbol_Main = 1;

		private const int Symbol_Paint = 2;

		private const int Symbol_Image = 3;

		private const int Symbol_Text = 4;

		/// <summary>
		/// Apply is only a tool ID. Its value 5 is also the DisplayIndex that ToolAnimation sets,
		/// and the index that UpdateSpliterSize and the help lookup test for.
		/// </summary>
		private const int Symbol_Apply = 5;

		private const int Symbol_Zoom = 6;

		private const int Symbol_RestoreBackward = 7;

		private const int Symbol_RestoreForward = 8;

		/// <summary>
		/// Animation's tool ID is 9, but while its panel is shown the DisplayIndex is 5, not this
		/// value.
		/// </summary>
		private const int Symbol_Animation = 9;
		#endregion

		#region Variable

		/// <summary>
		/// Shared dialog instance. ShowDialog creates it on first use and reuses it afterwards, so
		/// the dialog window and its panels persist between calls. RemoveDialog closes it.
		/// </summary>
		private static WelsaTroWindow MyPaintWindow;

		/// <summary>
		/// Set at the end of Close, so a second Close call returns at once and settings are not
		/// saved or panels closed twice.
		/// </summary>
		private bool MyHasClose;

		private TDWindowUser MyWindow;

		private TDMainFrameControl MyMainControl;

		private TDMainToolItem MyToolProject;

		private TDMainToolItem MyToolSetting;

		private TDMainToolItem MyToolPaint;

		private TDMainToolItem MyToolImage;

		private TDMainToolItem MyToolText;

		private TDMainToolItem MyToolAnimation;

		/// <summary>
		/// Assigned only when the window is built as a dialog. MainControl_CloseEvent treats a
		/// non-null value as dialog mode.
		/// </summary>
		private TDMainToolItem MyToolApply;

		private TDMainToolItem MyToolZoom;

		private TDMainToolItem MyToolRestoreBackward;

		private TDMainToolItem MyToolRestoreForward;

		private WelsaTroControl MyPicture;

		private WelsaTroProjectPanel MyProjectPanel;

		private WelsaTroSettingPanel MySettingPanel;

		private WelsaTroPanel MyPaintPanel;

		private WelsaTroImagePanel MyImagePanel;

		private WelsaTroTextPanel MyTextPanel;

		private WelsaTroAnimationPanel MyAnimationPanel;

		/// <summary>
		/// Undo/redo history of the current image item. SetToolImageEnable takes it from
		/// PaintItem.Restore; it is set to null whenever tools are disabled or an animation item is
		/// active.
		/// </summary>
		private WelsaTroRestore MyPictureRestore;

		/// <summary>
		/// Starting window size. InstallMain computes it from settings and the constructor applies
		/// it.
		/// </summary>
		private Size MyWindowSize;

		private Size MyWindowMinimumSize;

		/// <summary>
		/// Settings store for this window's module. Values are read during construction and written
		/// back by SetSetting when Close runs.
		/// </summary>
		private TDSetting MySetting;

		private string MyFilePath;

		/// <summary>
		/// Localised texts. Index 0 is passed to the TDWindowUser constructor, indices 1 to 10
		/// label the tool buttons, 11 to 13 are the close questions and 14 is the Apply
		/// type-mismatch message.
		/// </summary>
		private string[] MyLanguage;
		#endregion

		#region Property

		public TDWindowUser WindowUser
		{
			get
			{
				return this.MyWindow;
			}
		}

		/// <summary>
		/// Set by Install(WelsaTroArgs) in dialog use and left null by Run. ToolApply writes the
		/// edited item back into it, and the close handler uses its null-ness to tell standalone
		/// use from dialog use.
		/// </summary>
		public WelsaTroArgs Arguments { get; set; }
		#endregion

		#region Main

		/// <summary>
		/// The order of steps matters. MyLanguage must be set before InstallMain reads its tooltip
		/// texts, and InstallMain must run before the TDWindowUser is built because it creates
		/// MyMainControl and computes both window sizes used below. In dialog mode the icon and the
		/// taskbar entry are hidden.
		/// </summary>
		public WelsaTroWindow(bool UseDialog)
		{
			this.MyLanguage = WelsaTroLanguage.PicturePaintWindowText;
			this.MySetting = TDSetting.GetModuleAlways("WelsaTroWindow");
			this.MyFilePath = this.MySetting.GetString("FilePath", null);
			this.InstallMain(UseDialog);
			this.MyWindow = new TDWindowUser(this.MyLanguage[0]);
			this.MyWindow.ShowIcon = !UseDialog;
			this.MyWindow.ShowInTaskbar = !UseDialog;
			if (!UseDialog)
			{
				this.MyWindow.Icon = global::WelsaTro.Properties.Resources.IconPicturePaintWindow;
			}
			this.MyWindow.Device.UseClipboardViewer = true;
			this.MyWindow.Device.MainControl = this.MyMainControl;
			this.MyWindow.Device.MinimumSize = this.MyWindowMinimumSize;
			this.MyWindow.Device.Region = this.MyMainControl.Region;
			// Places the window at origin 0,0 with the size InstallMain derived from the stored
			// width and height.
			this.MyWindow.Device.ResizeWindow(0, 0, this.MyWindowSize.Width, this.MyWindowSize.Height);
		}

		/// <summary>
		/// Builds the frame, its tool bar and every panel. In dialog mode an Apply button comes
		/// first and the minimise button is dropped. In standalone mode the program image, the
		/// program info and four file types are registered instead.
		/// </summary>
		private void InstallMain(bool UseDialog)
		{
			this.MyMainControl = new TDMainFrameControl(true, true, true, true, 200);
			this.MyMainControl.ClickEvent += this.MainControl_ClickEvent;
			this.MyMainControl.ToolClickEvent += this.MainControl_ToolClickEvent;
			this.MyMainControl.CloseEvent += this.MainControl_CloseEvent;
			this.MyMainControl.UseButtonApply = false;
			this.MyMainControl.UseButtonMinimum = !UseDialog;
			// ZoomImage receives the small, middle and large variants plus a 20 by 20 base size,
			// and ZoomSize scales the matching tool image size.
			this.MyMainControl.ToolImage = TDGlobalSetting.ZoomImage(global::WelsaTro.Properties.Resources.ImagePaintWindowSmall, global::WelsaTro.Properties.Resources.ImagePaintWindowMiddle, global::WelsaTro.Properties.Resources.ImagePaintWindowLarge, 20, 20);
			this.MyMainControl.ToolImageSize = TDGlobalSetting.ZoomSize(20, 20);
			if (UseDialog)
			{
				// Dialog mode adds the Apply button, whose click ID Symbol_Apply is dispatched to
				// ToolApply, followed by a spacer.
				this.MyToolApply = this.MyMainControl.AddToolImageTextButton(true, false, 5, 5, this.MyLanguage[1], 0xFFD45714, this.MyLanguage[2]);
				this.MyMainControl.AddToolEmpty();
			}
			else
			{
				// Standalone mode shows the program image and registers the .ppp, .ppc, .tdp and
				// .tda types with localised descriptions in InfoArgs. MainControl_OpenEvent later
				// hands InfoArgs to the info dialog.
				this.MyMainControl.MainImage = TDGlobalSetting.ZoomImage(global::WelsaTro.Properties.Resources.ImageSoftwareSmall, global::WelsaTro.Properties.Resources.ImageSoftwareMiddle, global::WelsaTro.Properties.Resources.ImageSoftwareLarge, 120, 29);
				this.MyMainControl.MainImageMode = TDDrawMode.Image;
				this.MyMainControl.InfoArgs.AddProgramInfo("WelsaTro", "6b479cdf-d344-494c-aa23-6f33e5024a9d");
				this.MyMainControl.InfoArgs.AddFileExtension("Picture Paint Project", ".ppp", WelsaTroLanguage.PicturePaintControlText[75]);
				this.MyMainControl.InfoArgs.AddFileExtension("Picture Paint Collection", ".ppc", WelsaTroLanguage.PicturePaintControlText[76]);
				this.MyMainControl.InfoArgs.AddFileExtension("Two Dimensional Picture", ".tdp", WelsaTroLanguage.PicturePaintControlText[70]);
				this.MyMainControl.InfoArgs.AddFileExtension("Two Dimensional Animation", ".tda", WelsaTroLanguage.PicturePaintControlText[79]);
			}
			// All six panel buttons are in group 1, the same group that
			// SelectGroupButton(Symbol_Project, 1) selects elsewhere. Each button passes its
			// Symbol as both image index and click ID.
			this.MyToolProject = this.MyMainControl.AddToolImageGroupButton(Symbol_Project, Symbol_Project, 1, this.MyLanguage[3]);
			this.MyToolSetting = this.MyMainControl.AddToolImageGroupButton(Symbol_Main, Symbol_Main, 1, this.MyLanguage[4]);
			this.MyToolPaint = this.MyMainControl.AddToolImageGroupButton(Symbol_Paint, Symbol_Paint, 1, this.MyLanguage[5]);
			this.MyToolImage = this.MyMainControl.AddToolImageGroupButton(Symbol_Image, Symbol_Image, 1, this.MyLanguage[6]);
			this.MyToolText = this.MyMainControl.AddToolImageGroupButton(Symbol_Text, Symbol_Text, 1, this.MyLanguage[7]);
			this.MyToolAnimation = this.MyMainControl.AddToolImageGroupButton(Symbol_Animation, Symbol_Animation, 1, this.MyLanguage[7]);
			this.MyMainControl.AddToolEmpty();
			// Zoom is a toggle. ToolZoom reads its Select state, and Picture_UpdateEvent keeps
			// that state in step with the picture's zoom.
			this.MyToolZoom = this.MyMainControl.AddToolImageButton(true, true, Symbol_Zoom, Symbol_Zoom, this.MyLanguage[8]);
			this.MyMainControl.AddToolEmpty();
			// The Enabled state of undo and redo is later set from the restore history by the
			// SetTool methods and UpdateRestore.
			this.MyToolRestoreBackward = this.MyMainControl.AddToolImageButton(true, false, Symbol_RestoreBackward, Symbol_RestoreBackward, this.MyLanguage[9]);
			this.MyToolRestoreForward = this.MyMainControl.AddToolImageButton(true, false, Symbol_RestoreForward, Symbol_RestoreForward, this.MyLanguage[10]);
			// Read once the tool bar is complete. It serves both as the lower bound for the stored
			// size below and as the window's minimum in the constructor.
			this.MyWindowMinimumSize = this.MyMainControl.MinimumSize;
			Size WindowReferenceSize;
			WindowReferenceSize = TDWindowUser.GetReferenceWindowSize(new Padding(50, 50, 50, 50), this.MyWindowMinimumSize);
			int WindowWidth;
			int WindowHeight;
			// Stored width and height are bounded by the minimum size and 16000. When nothing is
			// stored, the reference size computed with 50 pixel padding is the default.
			WindowWidth = this.MySetting.GetInt32("WindowWidth", this.MyWindowMinimumSize.Width, 16000, WindowReferenceSize.Width);
			WindowHeight = this.MySetting.GetInt32("WindowHeight", this.MyWindowMinimumSize.Height, 16000, WindowReferenceSize.Height);
			this.MyWindowSize = new Size(WindowWidth, WindowHeight);
			this.MyWindowSize = TDWindowUser.GetReferenceWindowSize(this.MyWindowSize, this.MyWindowMinimumSize, 20);
			// InstallPicture must come before the panel installers, because each panel receives
			// MyPicture.
			this.InstallPicture();
			this.InstallProjectPanel();
			this.InstallSettingPanel();
			this.InstallPaintPanel();
			this.InstallImagePanel();
			this.InstallTextPanel();
			this.InstallAnimationPanel();
			// The window opens on the project panel, so the splitter limits and the splitter
			// control are taken from it here, just as ToolProject does later.
			this.MyToolProject.Select = true;
			this.MyMainControl.SpliterMinimumSize = this.MyProjectPanel.MinimumSize;
			this.MyMainControl.ScrollSpliterMaxX = this.MyProjectPanel.MinimumSize.Width;
			this.MyMainControl.ScrollSpliterMaxY = this.MyProjectPanel.MinimumSize.Height;
			this.MyMainControl.MainControl = this.MyPicture;
			this.MyMainControl.SpliterControl = this.MyProjectPanel;
		}

		/// <summary>
		/// Creates the shared picture control, wires its five events and loads its options;
		/// SetSetting writes each key back under the same name. Ranges: new image side 1 to 32000
		/// (default 500), animation frames 1 to 100000 (default 100), tick 1 to 100000 (default 4),
		/// thumbnail side 10 to 1000 (default 600), grid alpha 1 to 100 (default 25), zoom maximum
		/// 5 to 30 (default 5).
		/// </summary>
		private void InstallPicture()
		{
			this.MyPicture = new WelsaTroControl(new TDMainScroll(this.MyMainControl));
			this.MyPicture.RestoreEvent += this.Picture_RestoreEvent;
			this.MyPicture.UpdateEvent += this.Picture_UpdateEvent;
			this.MyPicture.ImageEvent += this.Picture_ImageEvent;
			this.MyPicture.AnimationEvent += this.Picture_AnimationEvent;
			this.MyPicture.AnimationImageEvent += this.Picture_AnimationImageEvent;
			this.MyPicture.ProjectSaveOverrideSelect = this.MySetting.GetBoolean("SaveOverrideSelect", false);
			this.MyPicture.ProjectSaveOverrideName = this.MySetting.GetString("SaveOverrideName", this.MyPicture.ProjectSaveOverrideName);
			this.MyPicture.ProjectNewImageSize = new Size(this.MySetting.GetInt32("NewImageWidth", 1, 32000, 500), this.MySetting.GetInt32("NewImageHeight", 1, 32000, 500));
			// The bounds span the whole uint range, so any stored colour passes; uint.MaxValue is
			// the default.
			this.MyPicture.ProjectNewImageColor = this.MySetting.GetUInt32("NewImageColor", uint.MinValue, uint.MaxValue, uint.MaxValue);
			this.MyPicture.ProjectNewAnimationFrames = this.MySetting.GetInt32("NewAnimationFrames", 1, 100000, 100);
			this.MyPicture.ProjectNewAnimationTick = this.MySetting.GetInt32("NewAnimationTick", 1, 100000, 4);
			this.MyPicture.ProjectSaveThumbnailSize = new Size(this.MySetting.GetInt32("ThumbnailWidth", 10, 1000, 600), this.MySetting.GetInt32("ThumbnailHeight", 10, 1000, 600));
			this.MyPicture.ShowGridLines = this.MySetting.GetBoolean("ShowGridLines", true);
			this.MyPicture.GridAlpha = this.MySetting.GetByte("GridAlpha", 1, 100, 25);
			this.MyPicture.ZoomMax = this.MySetting.GetInt32("ZoomMax", 5, 30, 5);
			this.MyPicture.ProjectPath = this.MySetting.GetString("ProjectPath", null);
			// SetSetting writes ProjectFilePath back under the FilePath key.
			this.MyPicture.ProjectFilePath = this.MySetting.GetString("FilePath", null);
			this.MyPicture.ShowProjectFileInfo = this.MySetting.GetBoolean("ShowFileInfo", true);
		}

		/// <summary>
		/// InstallProject(null, null) starts the panel without a project; SetEmpty and
		/// LoadPaintItem use the same reset.
		/// </summary>
		private void InstallProjectPanel()
		{
			this.MyProjectPanel = new WelsaTroProjectPanel();
			this.MyProjectPanel.UpdateEvent += this.ProjectPanel_UpdateEvent;
			this.MyProjectPanel.ImageEvent += this.ProjectPanel_ImageEvent;
			this.MyProjectPanel.AnimationEvent += this.ProjectPanel_AnimationEvent;
			this.MyProjectPanel.Picture = this.MyPicture;
			this.MyProjectPanel.InstallProject(null, null);
		}

		/// <summary>
		/// The setting panel's RestoreEvent only refreshes the undo and redo buttons through
		/// UpdateRestore.
		/// </summary>
		private void InstallSettingPanel()
		{
			this.MySettingPanel = new WelsaTroSettingPanel();
			this.MySettingPanel.RestoreEvent += this.SettingPanel_RestoreEvent;
			this.MySettingPanel.Picture = this.MyPicture;
		}

		/// <summary>
		/// The paint, image, text and animation panels get no item here; items are installed later
		/// by the Install, Load and event methods.
		/// </summary>
		private void InstallPaintPanel()
		{
			this.MyPaintPanel = new WelsaTroPanel();
			this.MyPaintPanel.Picture = this.MyPicture;
		}

		private void InstallImagePanel()
		{
			this.MyImagePanel = new WelsaTroImagePanel();
			this.MyImagePanel.Picture = this.MyPicture;
		}

		private void InstallTextPanel()
		{
			this.MyTextPanel = new WelsaTroTextPanel();
			this.MyTextPanel.Picture = this.MyPicture;
		}

		private void InstallAnimationPanel()
		{
			this.MyAnimationPanel = new WelsaTroAnimationPanel();
			this.MyAnimationPanel.Picture = this.MyPicture;
		}
		#endregion

		#region Install Other

		/// <summary>
		/// Installs a still image from dialog args. If a project is open, it is first asked for a
		/// matching paint item, so an image it already holds is reused; otherwise a new item is
		/// built. Either way the item ends up in the picture and in the paint, image, text, setting
		/// and project panels, and the animation panel is cleared.
		/// </summary>
		private void InstallImage(WelsaTroArgs Args)
		{
			// Needs at least an image or its encoded bytes; with neither there is nothing to show.
			if (Args == null || (Args.Image == null && Args.ImageByteArray == null))
			{
				this.InstallEmpty();
				return;
			}
			TDDrawImage Image;
			string Name;
			string Extention;
			byte[] ByteArray;
			Image = Args.Image;
			Name = Args.Name;
			Extention = Args.Extention;
			ByteArray = Args.ImageByteArray;
			WelsaTroItem Item;
			TDDrawImageFormat ImageFormat;
			Item = null;
			ImageFormat = TDDrawImageFormat.Unknown;
			if (this.MyPicture.ProjectItem != null)
			{
				// The guard above ensures Image is non-null whenever ByteArray is null, so there
				// is always an image to encode to PNG for the lookup.
				if (ByteArray == null)
				{
					ByteArray = Image.ToArrayImage(System.Drawing.Imaging.ImageFormat.Png);
				}
				Item = this.MyPicture.ProjectItem.GetPaintItem(Image, ByteArray);
				// A matched item that has no image yet gets one, decoded from the passed bytes or
				// duplicated from the passed image.
				if (Item != null && Item.Image == null)
				{
					if (Image == null)
					{
						Item.Image = TDDrawImage.FromByteArray(ByteArray, ref ImageFormat);
					}
					else
					{
						Item.Image = Image.Duplicated();
					}
				}
			}
			// Format trace. With bytes only, ImageFormat comes from FromByteArray. With an image
			// only, the bytes are PNG-encoded and the format is set to Png. With both given,
			// neither step runs and the format stays Unknown.
			if (Item == null)
			{
				if (Image == null)
				{
					Image = TDDrawImage.FromByteArray(ByteArray, ref ImageFormat);
				}
				else
				{
					Image = Image.Duplicated();
				}
				if (ByteArray == null)
				{
					ByteArray = Image.ToArrayImage(System.Drawing.Imaging.ImageFormat.Png);
					ImageFormat = TDDrawImageFormat.Png;
				}
				// Decoding can fail or yield an image without memory; such input falls back to the
				// empty state instead of installing the item.
				if (Image == null || !Image.HasMemory || ByteArray == null || ByteArray.Length == 0)
				{
					this.InstallEmpty();
					return;
				}
				Item = new WelsaTroItem(Image, Image.Size, ImageFormat, ByteArray);
				// A null or empty name falls back to localised text 164.
				if (Name == null || Name == string.Empty)
				{
					Item.Name = WelsaTroLanguage.PicturePaintControlText[164];
				}
				else
				{
					Item.Name = Name;
				}
			}
			// Common tail of every installer: the item is shown in project view with ProjectIndex
			// 1 (single item), and ToolProject(false) switches panels without saving the current
			// splitter size. The item is then routed to the panels that handle its type.
			this.MyPicture.InstallItem(Item);
			this.MyPicture.DisplayIndex = Symbol_Project;
			this.MyPicture.ProjectIndex = 1;
			this.ToolProject(false);
			this.MyPaintPanel.InstallItem(Item);
			this.MyImagePanel.InstallItem(Item);
			this.MyTextPanel.InstallItem(Item);
			this.MySettingPanel.InstallWork(Item);
			this.MyAnimationPanel.InstallItem(null);
			this.MyProjectPanel.InstallWork(Item);
			this.MyProjectPanel.SelectItem(Item);
			// Selects the project group button to match DisplayIndex; UpdateToolButton then
			// enables the tools for an image item.
			this.MyMainControl.SelectGroupButton(Symbol_Project, 1);
			this.UpdateToolButton();
		}

		/// <summary>
		/// Installs an animation held in memory. A matched project item gets its thumbnail decoded
		/// from ByteArray and, if it lacks one, its animation parsed from Memory. A new item is
		/// built from the args and gets a parsed animation plus a blank image of the animation's
		/// size and colour. A parse failure resets the window to empty. Only the animation panel
		/// receives the item.
		/// </summary>
		private void InstallAnimation(WelsaTroArgs Args)
		{
			if (Args == null || Args.Memory == null || !Args.Memory.HasMemory)
			{
				this.InstallEmpty();
				return;
			}
			TDMedia.TDFileMemory Memory;
			long Duration;
			string Name;
			string Extention;
			Size DisplaySize;
			Memory = Args.Memory;
			Duration = Args.Duration;
			Name = Args.Name;
			Extention = Args.Extention;
			DisplaySize = Args.DisplaySize;
			WelsaTroItem Item;
			Item = null;
			if (this.MyPicture.ProjectItem != null)
			{
				Item = this.MyPicture.ProjectItem.GetPaintItem(WelsaTroItem.File_Animation, Memory);
				if (Item != null)
				{
					if (Item.ByteArray != null)
					{
						// A thumbnail that fails to decode or has no memory is dropped, so Image
						// is either usable or null.
						Item.Image = TDDrawImage.FromStream(new MemoryStream(Item.ByteArray, false));
						if (Item.Image == null || !Item.Image.HasMemory)
						{
							Item.Image = null;
						}
					}
					if (Item.AnimationItem == null)
					{
						// Parsed from the raw memory buffer with its byte size, independently of
						// the thumbnail.
						Item.AnimationItem = TDAnimationMain.Load(new IOBinaryReaderMemory(Memory.InternalMemory, Memory.ByteSize));
						if (Item.AnimationItem == null)
						{
							this.InstallEmpty();
							return;
						}
						// Only when no thumbnail was decoded does the item get a blank image
						// matching the animation's width, height and colour.
						if (Item.Image == null)
						{
							Item.Image = new TDDrawImage(Item.AnimationItem.Width, Item.AnimationItem.Height, Item.AnimationItem.Color);
							Item.ImageColor = Item.AnimationItem.Color;
						}
					}
				}
			}
			if (Item == null)
			{
				Item = new WelsaTroItem(WelsaTroItem.File_Animation, Duration, Memory, DisplaySize);
				Item.AnimationItem = TDAnimationMain.Load(new IOBinaryReaderMemory(Memory.InternalMemory, Memory.ByteSize));
				if (Item.AnimationItem == null)
				{
					this.InstallEmpty();
					return;
				}
				Item.Image = new TDDrawImage(Item.AnimationItem.Width, Item.AnimationItem.Height, Item.AnimationItem.Color);
				Item.ImageColor = Item.AnimationItem.Color;
				if (Name == null || Name == string.Empty)
				{
					Item.Name = WelsaTroLanguage.PicturePaintControlText[165];
				}
				else
				{
					Item.Name = Name;
				}
				// .tda is set whatever extension the args carry; the sound, video and GIF
				// installers keep a given extension instead.
				Item.FileExtention = ".tda";
			}
			this.MyPicture.InstallItem(Item);
			this.MyPicture.DisplayIndex = Symbol_Project;
			this.MyPicture.ProjectIndex = 1;
			this.ToolProject(false);
			this.MyPaintPanel.InstallItem(null);
			this.MyImagePanel.InstallItem(null);
			this.MyTextPanel.InstallItem(null);
			this.MySettingPanel.InstallWork(Item);
			this.MyAnimationPanel.InstallItem(Item);
			this.MyProjectPanel.InstallWork(Item);
			this.MyProjectPanel.SelectItem(Item);
			this.MyMainControl.SelectGroupButton(Symbol_Project, 1);
			this.UpdateToolButton();
		}

		/// <summary>
		/// Installs a sound. A matched project item only has its thumbnail decoded. A new item
		/// takes the args image or, failing that, a cover image from TDAudioThumbnail; its bytes
		/// are the args bytes or a PNG encoding of that image. No editing panel receives the item,
		/// so UpdateToolButton disables the tools for it.
		/// </summary>
		private void InstallSound(WelsaTroArgs Args)
		{
			if (Args == null || Args.Memory == null || !Args.Memory.HasMemory)
			{
				this.InstallEmpty();
				return;
			}
			TDMedia.TDFileMemory Memory;
			long Duration;
			string Name;
			string Extention;
			Memory = Args.Memory;
			Duration = Args.Duration;
			Name = Args.Name;
			Extention = Args.Extention;
			WelsaTroItem Item;
			TDDrawImage Image;
			TDMedia.TDAudioThumbnail Thumbnail;
			Item = null;
			if (this.MyPicture.ProjectItem != null)
			{
				Item = this.MyPicture.ProjectItem.GetPaintItem(WelsaTroItem.File_Sound, Memory);
				if (Item != null && Item.ByteArray != null)
				{
					Item.Image = TDDrawImage.FromStream(new MemoryStream(Item.ByteArray, false));
					if (Item.Image == null || !Item.Image.HasMemory)
					{
						Item.Image = null;
					}
				}
			}
			if (Item == null)
			{
				Image = Args.Image;
				if (Image == null)
				{
					Thumbnail = new TDMedia.TDAudioThumbnail();
					// The thumbnail reader is released only after a successful OpenSource, and a
					// cover image without memory is discarded.
					if (Thumbnail.OpenSource(Memory.Memory))
					{
						if (Thumbnail.Image != null)
						{
							Image = new TDDrawImage(Thumbnail.Image);
							if (Image != null && !Image.HasMemory)
							{
								Image = null;
							}
						}
						Thumbnail.Release();
					}
				}
				// Sound items are built with default(Size) in place of a display size.
				Item = new WelsaTroItem(WelsaTroItem.File_Sound, Duration, Memory, default(Size));
				if (Image != null)
				{
					Item.Image = Image;
					Item.ImageSize = Image.Size;
					// Bytes from the args are kept as given; otherwise the image is PNG-encoded,
					// so the item has bytes whenever it has an image.
					if (Args.ImageByteArray == null)
					{
						Item.ByteArray = Image.ToArrayImage(ImageFormat.Png);
					}
					else
					{
						Item.ByteArray = Args.ImageByteArray;
					}
				}
				// A null or empty name falls back to localised text 102, which the sound, video,
				// GIF and memory installers share.
				if (Name == null || Name == string.Empty)
				{
					Item.Name = WelsaTroLanguage.PicturePaintControlText[102];
				}
				else
				{
					Item.Name = Name;
				}
				// .wav is used only when the args give no extension.
				if (Extention == null || Extention == string.Empty)
				{
					Item.FileExtention = ".wav";
				}
				else
				{
					Item.FileExtention = Extention;
				}
			}
			this.MyPicture.InstallItem(Item);
			this.MyPicture.DisplayIndex = Symbol_Project;
			this.MyPicture.ProjectIndex = 1;
			this.ToolProject(false);
			this.MyPaintPanel.InstallItem(null);
			this.MyImagePanel.InstallItem(null);
			this.MyTextPanel.InstallItem(null);
			this.MySettingPanel.InstallWork(Item);
			this.MyAnimationPanel.InstallItem(null);
			this.MyProjectPanel.InstallWork(Item);
			this.MyProjectPanel.SelectItem(Item);
			this.MyMainControl.SelectGroupButton(Symbol_Project, 1);
			this.UpdateToolButton();
		}

		/// <summary>
		/// Installs a video with the same flow as InstallSound. The fallback image is a frame
		/// rendered by TDVideoThumbnail, and the new item keeps DisplaySize from the args.
		/// </summary>
		private void InstallVideo(WelsaTroArgs Args)
		{
			if (Args == null || Args.Memory == null || !Args.Memory.HasMemory)
			{
				this.InstallEmpty();
				return;
			}
			TDMedia.TDFileMemory Memory;
			long Duration;
			string Name;
			string Extention;
			Size DisplaySize;
			Memory = Args.Memory;
			Duration = Args.Duration;
			Name = Args.Name;
			Extention = Args.Extention;
			DisplaySize = Args.DisplaySize;
			WelsaTroItem Item;
			TDDrawImage Image;
			TDMedia.TDVideoThumbnail Thumbnail;
			Item = null;
			if (this.MyPicture.ProjectItem != null)
			{
				Item = this.MyPicture.ProjectItem.GetPaintItem(WelsaTroItem.File_Video, Memory);
				if (Item != null && Item.ByteArray != null)
				{
					Item.Image = TDDrawImage.FromStream(new MemoryStream(Item.ByteArray, false));
					if (Item.Image == null || !Item.Image.HasMemory)
					{
						Item.Image = null;
					}
				}
			}
			if (Item == null)
			{
				Image = Args.Image;
				if (Image == null)
				{
					Thumbnail = new TDMedia.TDVideoThumbnail();
					if (Thumbnail.OpenSource(Memory.Memory))
					{
						// A frame is taken only from a source with video, a positive duration and
						// a positive size, sampled at the midpoint; for example, Duration 8000
						// samples at 4000.
						if (Thumbnail.HasVideo && Thumbnail.Duration > 0 && Thumbnail.Width > 0 && Thumbnail.Height > 0 && Thumbnail.MakeSample(Thumbnail.Duration / 2))
						{
							Image = new TDDrawImage(Thumbnail.Width, Thumbnail.Height, true);
							RectangleF Rect;
							// Source and target rectangles are both the full frame, so the frame
							// is drawn into an image of its own size.
							Rect = new RectangleF(0, 0, Thumbnail.Width, Thumbnail.Height);
							// The media graphics start-up call runs before MakeFrameImage renders
							// into the image's memory.
							TDMedia.TDMediaGraphics.StartUp();
							// A failure in allocation or rendering leaves Image null, and the item
							// is then built without a thumbnail.
							if (Image == null || !Image.HasMemory || !Thumbnail.MakeFrameImage(Image.Memory, Thumbnail.Width, Thumbnail.Height, Rect, Rect))
							{
								Image = null;
							}
						}
						Thumbnail.Release();
					}
				}
				Item = new WelsaTroItem(WelsaTroItem.File_Video, Duration, Memory, DisplaySize);
				if (Image != null)
				{
					Item.Image = Image;
					Item.ImageSize = Image.Size;
					if (Args.ImageByteArray == null)
					{
						Item.ByteArray = Image.ToArrayImage(ImageFormat.Png);
					}
					else
					{
						Item.ByteArray = Args.ImageByteArray;
					}
				}
				if (Name == null || Name == string.Empty)
				{
					Item.Name = WelsaTroLanguage.PicturePaintControlText[102];
				}
				else
				{
					Item.Name = Name;
				}
				if (Extention == null || Extention == string.Empty)
				{
					// .avi is used only when the args give no extension.
					Item.FileExtention = ".avi";
				}
				else
				{
					Item.FileExtention = Extention;
				}
			}
			this.MyPicture.InstallItem(Item);
			this.MyPicture.DisplayIndex = Symbol_Project;
			this.MyPicture.ProjectIndex = 1;
			this.ToolProject(false);
			this.MyPaintPanel.InstallItem(null);
			this.MyImagePanel.InstallItem(null);
			this.MyTextPanel.InstallItem(null);
			this.MySettingPanel.InstallWork(Item);
			this.MyAnimationPanel.InstallItem(null);
			this.MyProjectPanel.InstallWork(Item);
			this.MyProjectPanel.SelectItem(Item);
			this.MyMainControl.SelectGroupButton(Symbol_Project, 1);
			this.UpdateToolButton();
		}

		/// <summary>
		/// Installs a GIF with the same flow as InstallVideo. The fallback image is rendered by
		/// TDGifPlayer, and .gif is the default extension.
		/// </summary>
		private void InstallGif(WelsaTroArgs Args)
		{
			if (Args == null || Args.Memory == null || !Args.Memory.HasMemory)
			{
				this.InstallEmpty();
				return;
			}
			TDMedia.TDFileMemory Memory;
			long Duration;
			string Name;
			string Extention;
			Size DisplaySize;
			Memory = Args.Memory;
			Duration = Args.Duration;
			Name = Args.Name;
			Extention = Args.Extention;
			DisplaySize = Args.DisplaySize;
			WelsaTroItem Item;
			TDDrawImage Image;
			TDMedia.TDGifPlayer Gif;
			Item = null;
			if (this.MyPicture.ProjectItem != null)
			{
				Item = this.MyPicture.ProjectItem.GetPaintItem(WelsaTroItem.File_Gif, Memory);
				if (Item != null && Item.ByteArray != null)
				{
					Item.Image = TDDrawImage.FromStream(new MemoryStream(Item.ByteArray, false));
					if (Item.Image == null || !Item.Image.HasMemory)
					{
						Item.Image = null;
					}
				}
			}
			if (Item == null)
			{
				Image = Args.Image;
				if (Image == null)
				{
					Gif = new TDMedia.TDGifPlayer();
					Gif.BackColor = 0xFFFFFFFF;
					if (Gif.OpenSource(Memory.Memory))
					{
						if (Gif.Width > 0 || Gif.Height > 0 || Gif.FrameCount > 1)
						{
							// The image is sized to the GIF, and the full frame rectangle is both
							// source and target of MakeFrameImage.
							Image = new TDDrawImage(Gif.Width, Gif.Height, true);
							RectangleF Rect;
							Rect = new RectangleF(0, 0, Gif.Width, Gif.Height);
							if (Image == null || !Image.HasMemory || !Gif.MakeFrameImage(Image.Memory, Gif.Width, Gif.Height, Rect, Rect))
							{
								Image = null;
							}
							Gif.Release();
						}
					}
				}
				Item = new WelsaTroItem(WelsaTroItem.File_Gif, Duration, Memory, DisplaySize);
				if (Image != null)
				{
					Item.Image = Image;
					Item.ImageSize = Image.Size;
					if (Args.ImageByteArray == null)
					{
						Item.ByteArray = Image.ToArrayImage(ImageFormat.Png);
					}
					else
					{
						Item.ByteArray = Args.ImageByteArray;
					}
				}
				if (Name == null || Name == string.Empty)
				{
					Item.Name = WelsaTroLanguage.PicturePaintControlText[102];
				}
				else
				{
					Item.Name = Name;
				}
				if (Extention == null || Extention == string.Empty)
				{
					Item.FileExtention = ".gif";
				}
				else
				{
					Item.FileExtention = Extention;
				}
			}
			this.MyPicture.InstallItem(Item);
			this.MyPicture.DisplayIndex = Symbol_Project;
			this.MyPicture.ProjectIndex = 1;
			this.ToolProject(false);
			this.MyPaintPanel.InstallItem(null);
			this.MyImagePanel.InstallItem(null);
			this.MyTextPanel.InstallItem(null);
			this.MySettingPanel.InstallWork(Item);
			this.MyAnimationPanel.InstallItem(null);
			this.MyProjectPanel.InstallWork(Item);
			this.MyProjectPanel.SelectItem(Item);
			this.MyMainControl.SelectGroupButton(Symbol_Project, 1);
			this.UpdateToolButton();
		}

		/// <summary>
		/// Installs an item of the args' file type from raw memory without building a thumbnail. A
		/// matched project item gets its stored thumbnail decoded; a new item gets the args name
		/// and an extension that defaults to .bin.
		/// </summary>
		private void InstallMemory(WelsaTroArgs Args)
		{
			if (Args == null || Args.Memory == null || !Args.Memory.HasMemory)
			{
				this.InstallEmpty();
				return;
			}
			byte FileType;
			TDMedia.TDFileMemory Memory;
			long Duration;
			string Name;
			string Extention;
			Size DisplaySize;
			FileType = Args.FileType;
			Memory = Args.Memory;
			Duration = Args.Duration;
			Name = Args.Name;
			Extention = Args.Extention;
			DisplaySize = Args.DisplaySize;
			WelsaTroItem Item;
			Item = null;
			if (this.MyPicture.ProjectItem != null)
			{
				Item = this.MyPicture.ProjectItem.GetPaintItem(FileType, Memory);
				if (Item != null && Item.ByteArray != null)
				{
					Item.Image = TDDrawImage.FromStream(new MemoryStream(Item.ByteArray, false));
					if (Item.Image == null || !Item.Image.HasMemory)
					{
						Item.Image = null;
					}
				}
			}
			if (Item == null)
			{
				Item = new WelsaTroItem(FileType, Duration, Memory, DisplaySize);
				if (Name == null || Name == string.Empty)
				{
					Item.Name = WelsaTroLanguage.PicturePaintControlText[102];
				}
				else
				{
					Item.Name = Name;
				}
				if (Extention == null || Extention == string.Empty)
				{
					Item.FileExtention = ".bin";
				}
				else
				{
					Item.FileExtention = Extention;
				}
			}
			this.MyPicture.InstallItem(Item);
			this.MyPicture.DisplayIndex = Symbol_Project;
			this.MyPicture.ProjectIndex = 1;
			this.ToolProject(false);
			this.MyPaintPanel.InstallItem(null);
			this.MyImagePanel.InstallItem(null);
			this.MyTextPanel.InstallItem(null);
			this.MySettingPanel.InstallWork(Item);
			this.MyAnimationPanel.InstallItem(null);
			this.MyProjectPanel.InstallWork(Item);
			this.MyProjectPanel.SelectItem(Item);
			this.MyMainControl.SelectGroupButton(Symbol_Project, 1);
			this.UpdateToolButton();
		}

		/// <summary>
		/// Resets the picture and every panel to no item, shows the project view and disables the
		/// tools. It is the fallback whenever args are missing or unreadable or their type has no
		/// installer.
		/// </summary>
		private void InstallEmpty()
		{
			this.MyPicture.InstallItem(null);
			this.MyPicture.DisplayIndex = Symbol_Project;
			this.MyPicture.ProjectIndex = 1;
			this.MyPaintPanel.InstallItem(null);
			this.MyImagePanel.InstallItem(null);
			this.MyTextPanel.InstallItem(null);
			this.MySettingPanel.InstallWork(null);
			this.MyAnimationPanel.InstallItem(null);
			this.ToolProject(false);
			this.MyProjectPanel.InstallWork(null);
			this.MyMainControl.SelectGroupButton(Symbol_Project, 1);
			this.UpdateToolButton();
		}

		/// <summary>
		/// Dialog entry point. It stores the args for ToolApply and the close handler, then
		/// dispatches on FileType; any type without a case falls back to InstallEmpty.
		/// </summary>
		private void Install(WelsaTroArgs Args)
		{
			this.Arguments = Args;
			switch (Args.FileType)
			{
				case WelsaTroItem.File_Image:
					this.InstallImage(Args);
					break;
				case WelsaTroItem.File_Video:
					this.InstallVideo(Args);
					break;
				case WelsaTroItem.File_Sound:
					this.InstallSound(Args);
					break;
				case WelsaTroItem.File_Gif:
					this.InstallGif(Args);
					break;
				case WelsaTroItem.File_Animation:
					this.InstallAnimation(Args);
					break;
				default:
					this.InstallEmpty();
					break;
			}
			// Redraws once, after whichever installer ran.
			this.MyMainControl.DrawControl();
		}

		/// <summary>
		/// Standalone entry point. With no file path the window starts empty. Otherwise the path is
		/// tried first as a project, then as a single item, and if both fail the window starts
		/// empty as well.
		/// </summary>
		private void Install(TDCommandLine Command)
		{
			if (Command.FilePath == null)
			{
				this.SetEmpty();
				return;
			}
			bool Load;
			Load = this.LoadProject(Command.FilePath);
			if (Load == false)
			{
				Load = this.LoadPaintItem(Command.FilePath);
			}
			if (Load == false)
			{
				this.SetEmpty();
			}
			this.MyMainControl.DrawControl();
			// When ShowWindow is set, the info dialog is hooked to the open event and the window
			// runs modally; MainControl_OpenEvent then closes the window if UseRestart is set.
			if (TDGlobalSetting.ShowWindow)
			{
				this.MyMainControl.OpenEvent += this.MainControl_OpenEvent;
				this.MyWindow.Device.UseModal = true;
			}
		}

		/// <summary>
		/// Writes back every option that InstallPicture and InstallMain read, under the same keys,
		/// taken from the current window size and picture properties.
		/// </summary>
		private void SetSetting()
		{
			this.MySetting.SetInt32("WindowWidth", this.MyWindow.Device.Width);
			this.MySetting.SetInt32("WindowHeight", this.MyWindow.Device.Height);
			this.MySetting.SetBoolean("SaveOverrideSelect", this.MyPicture.ProjectSaveOverrideSelect);
			this.MySetting.SetString("SaveOverrideName", this.MyPicture.ProjectSaveOverrideName);
			this.MySetting.SetInt32("NewImageWidth", this.MyPicture.ProjectNewImageSize.Width);
			this.MySetting.SetInt32("NewImageHeight", this.MyPicture.ProjectNewImageSize.Height);
			this.MySetting.SetInt32("NewAnimationFrames", this.MyPicture.ProjectNewAnimationFrames);
			this.MySetting.SetInt32("NewAnimationTick", this.MyPicture.ProjectNewAnimationTick);
			this.MySetting.SetUInt32("NewImageColor", this.MyPicture.ProjectNewImageColor);
			this.MySetting.SetInt32("ThumbnailWidth", this.MyPicture.ProjectSaveThumbnailSize.Width);
			this.MySetting.SetInt32("ThumbnailHeight", this.MyPicture.ProjectSaveThumbnailSize.Height);
			this.MySetting.SetBoolean("ShowGridLines", this.MyPicture.ShowGridLines);
			this.MySetting.SetByte("GridAlpha", this.MyPicture.GridAlpha);
			this.MySetting.SetInt32("ZoomMax", this.MyPicture.ZoomMax);
			this.MySetting.SetString("ProjectPath", this.MyPicture.ProjectPath);
			this.MySetting.SetString("FilePath", this.MyPicture.ProjectFilePath);
			this.MySetting.SetBoolean("ShowFileInfo", this.MyPicture.ShowProjectFileInfo);
		}

		/// <summary>
		/// Unlike InstallEmpty, leaves the picture's item and the paint, image, text, setting and
		/// animation panels as they are; it only resets the project panel, the view and the tools.
		/// </summary>
		private void SetEmpty()
		{
			this.MyPicture.DisplayIndex = Symbol_Project;
			this.MyPicture.ProjectIndex = 1;
			this.ToolProject(false);
			this.MyProjectPanel.InstallProject(null, null);
			this.MyProjectPanel.InstallWork(null);
			this.UpdateToolButton();
		}

		/// <summary>
		/// Loads a project file. A non-zero Error rejects it, and Install then tries LoadPaintItem.
		/// On success ProjectIndex 0 marks project mode, in which UpdateToolButton disables the
		/// editing tools, and the project is handed to the setting, image, animation and project
		/// panels.
		/// </summary>
		private bool LoadProject(string FilePath)
		{
			WelsaTroProject NewProject;
			NewProject = WelsaTroProject.Load(FilePath);
			if (NewProject.Error != 0)
			{
				return false;
			}
			this.MyPicture.InstallProject(NewProject);
			this.MyPicture.ProjectFilePath = FilePath;
			this.MyPicture.DisplayIndex = Symbol_Project;
			this.MyPicture.ProjectIndex = 0;
			this.ToolProject(false);
			this.MySettingPanel.InstallProject(NewProject);
			this.MyImagePanel.InstallProject(NewProject);
			this.MyAnimationPanel.InstallProject(NewProject);
			this.MyProjectPanel.InstallProject(NewProject, null);
			this.MyProjectPanel.InstallWork(null);
			this.UpdateToolButton();
			return true;
		}

		/// <summary>
		/// Loads a single item file. Only image items reach the paint, image and text panels, and
		/// only animation items reach the animation panel. Other types go to the setting and
		/// project panels alone; for example, a sound item leaves every editing panel empty.
		/// </summary>
		private bool LoadPaintItem(string FilePath)
		{
			WelsaTroItem Item;
			Item = this.MyPicture.LoadItem(FilePath);
			if (Item == null)
			{
				return false;
			}
			this.MyPicture.InstallItem(Item);
			this.MyPicture.ProjectFilePath = FilePath;
			this.MyPicture.DisplayIndex = Symbol_Project;
			this.MyPicture.ProjectIndex = 1;
			this.ToolProject(false);
			WelsaTroItem ImageItem;
			WelsaTroItem AnimationItem;
			ImageItem = null;
			AnimationItem = null;
			switch (Item.FileType)
			{
				case WelsaTroItem.File_Image:
					ImageItem = Item;
					break;
				case WelsaTroItem.File_Animation:
					AnimationItem = Item;
					break;
			}
			this.MyPaintPanel.InstallItem(ImageItem);
			this.MyImagePanel.InstallItem(ImageItem);
			this.MyTextPanel.InstallItem(ImageItem);
			this.MySettingPanel.InstallWork(Item);
			this.MyAnimationPanel.InstallItem(AnimationItem);
			// The project panel is reset without a project before the item becomes its work item.
			this.MyProjectPanel.InstallProject(null, null);
			this.MyProjectPanel.InstallWork(Item);
			this.UpdateToolButton();
			return true;
		}
		#endregion

		#region Close

		/// <summary>
		/// Shuts the window's parts down once. With UseSave and an open project whose MustSave is
		/// set, a fixed question is shown and a Yes calls ShowDialog with new empty WelsaTroArgs.
		/// Settings are saved before the picture and panels are closed, while their values can
		/// still be read.
		/// </summary>
		private void Close(bool UseSave)
		{
			if (this.MyHasClose == true)
			{
				return;
			}
			if (UseSave == true)
			{
				if (this.MyPicture.ProjectItem != null)
				{
					if (this.MyPicture.ProjectItem.MustSave == true)
					{
						if (TDMessageLineWindow.ShowQuestion("Soll die Projektmappe gespeichert werden?") == DialogResult.Yes)
						{
							WelsaTroWindow.ShowDialog(new WelsaTroArgs());
						}
					}
				}
			}
			this.SetSetting();
			this.MyPicture.Close();
			this.MyProjectPanel.Close();
			this.MyImagePanel.Close();
			this.MyAnimationPanel.Close();
			this.MyHasClose = true;
		}
		#endregion
		#region Tool

		/// <summary>
		/// Disables every editing tool and both undo buttons and drops the restore history
		/// reference. The project, setting and Apply buttons are left as they are.
		/// </summary>
		private void SetToolDisable()
		{
			this.MyPictureRestore = null;
			this.MyToolPaint.Enabled = false;
			this.MyToolImage.Enabled = false;
			this.MyToolText.Enabled = false;
			this.MyToolZoom.Enabled = false;
			this.MyToolAnimation.Enabled = false;
			this.MyToolRestoreBackward.Enabled = false;
			this.MyToolRestoreForward.Enabled = false;
		}

		/// <summary>
		/// Image items enable painting, image, text and zoom. Undo and redo follow the item's
		/// restore history, which is kept in MyPictureRestore for UpdateRestore and the restore
		/// tools.
		/// </summary>
		private void SetToolImageEnable()
		{
			this.MyPictureRestore = this.MyPicture.PaintItem.Restore;
			this.MyToolPaint.Enabled = true;
			this.MyToolImage.Enabled = true;
			this.MyToolText.Enabled = true;
			this.MyToolZoom.Enabled = true;
			this.MyToolAnimation.Enabled = false;
			this.MyToolRestoreBackward.Enabled = this.MyPictureRestore.HasBackward;
			this.MyToolRestoreForward.Enabled = this.MyPictureRestore.HasForward;
		}

		/// <summary>
		/// Animation items enable only zoom and the animation panel, and there is no restore
		/// history.
		/// </summary>
		private void SetToolAnimationEnable()
		{
			this.MyPictureRestore = null;
			this.MyToolPaint.Enabled = false;
			this.MyToolImage.Enabled = false;
			this.MyToolText.Enabled = false;
			this.MyToolZoom.Enabled = true;
			this.MyToolAnimation.Enabled = true;
			this.MyToolRestoreBackward.Enabled = false;
			this.MyToolRestoreForward.Enabled = false;
		}

		/// <summary>
		/// Enables tools from the picture's PaintItem and ProjectIndex. No item, or index 0
		/// (project mode), disables all of them; indices 1 and 2 choose by file type. For example,
		/// an image at index 1 enables painting with its undo state, and a sound at index 1
		/// disables all. Any other index keeps the current states. The tool bar is repainted in
		/// every case.
		/// </summary>
		private void UpdateToolButton()
		{
			if (this.MyPicture.PaintItem == null)
			{
				this.SetToolDisable();
				this.MyMainControl.UpdatePaint();
				this.MyMainControl.UpdateToolClip();
				return;
			}
			switch(MyPicture.ProjectIndex)
			{
				case 0:
					this.SetToolDisable();
					break;
				case 1:
					byte FileType;
					FileType = this.MyPicture.PaintItem.FileType;
					switch(FileType)
					{
						case WelsaTroItem.File_Image:
							this.SetToolImageEnable();
							break;
						case WelsaTroItem.File_Animation:
							this.SetToolAnimationEnable();
							break;
						default:
							this.SetToolDisable();
							break;
					}
					break;
				case 2:
					switch(this.MyPicture.PaintItem.FileType)
					{
						case WelsaTroItem.File_Image:
							this.SetToolImageEnable();
							break;
						case WelsaTroItem.File_Animation:
							this.SetToolAnimationEnable();
							break;
						default:
							this.SetToolDisable();
							break;
					}
					break;
			}
			this.MyMainControl.UpdatePaint();
			this.MyMainControl.UpdateToolClip();
		}

		/// <summary>
		/// Skips the repaint when both undo buttons already match the history. Needs
		/// MyPictureRestore to be non-null, which only SetToolImageEnable sets up.
		/// </summary>
		private void UpdateRestore()
		{
			if (this.MyToolRestoreBackward.Enabled == this.MyPictureRestore.HasBackward && this.MyToolRestoreForward.Enabled == this.MyPictureRestore.HasForward)
			{
				return;
			}
			this.MyToolRestoreBackward.Enabled = this.MyPictureRestore.HasBackward;
			this.MyToolRestoreForward.Enabled = this.MyPictureRestore.HasForward;
			this.MyMainControl.UpdatePaint();
			this.MyMainControl.UpdateToolClip();
		}

		/// <summary>
		/// Saves the splitter size into the panel being left and hides that panel, so each panel
		/// reopens at its own size when its Tool method calls SetSpliterSize. DisplayIndex 5 is the
		/// animation panel, as set by ToolAnimation.
		/// </summary>
		private void UpdateSpliterSize()
		{
			switch(this.MyPicture.DisplayIndex)
			{
				case Symbol_Project:
					this.MyProjectPanel.SpliterSize = this.MyMainControl.GetSpliterSize();
					this.MyProjectPanel.Hide();
					break;
				case Symbol_Main:
					this.MySettingPanel.SpliterSize = this.MyMainControl.GetSpliterSize();
					this.MySettingPanel.Hide();
					break;
				case Symbol_Paint:
					this.MyPaintPanel.SpliterSize = this.MyMainControl.GetSpliterSize();
					this.MyPaintPanel.Hide();
					break;
				case Symbol_Image:
					this.MyImagePanel.SpliterSize = this.MyMainControl.GetSpliterSize();
					this.MyImagePanel.Hide();
					break;
				case Symbol_Text:
					this.MyTextPanel.SpliterSize = this.MyMainControl.GetSpliterSize();
					this.MyTextPanel.Hide();
					break;
				case 5:
					this.MyAnimationPanel.SpliterSize = this.MyMainControl.GetSpliterSize();
					this.MyAnimationPanel.Hide();
					break;
			}
			// A full garbage collection runs on every panel switch.
			GC.Collect();
		}

		/// <summary>
		/// Shows the project panel, taking the splitter limits from the panel's minimum size. Tool
		/// clicks pass true, so the outgoing panel's splitter size is saved first; the Install and
		/// Load methods pass false.
		/// </summary>
		private void ToolProject(bool UpdateSpliter)
		{
			if (UpdateSpliter == true)
			{
				this.UpdateSpliterSize();
			}
			this.MyPicture.DisplayIndex = Symbol_Project;
			this.MyMainControl.SpliterMinimumSize = this.MyProjectPanel.MinimumSize;
			this.MyMainControl.ScrollSpliterMaxX = this.MyProjectPanel.MinimumSize.Width;
			this.MyMainControl.ScrollSpliterMaxY = this.MyProjectPanel.MinimumSize.Height;
			this.MyMainControl.SpliterControl = this.MyProjectPanel;
			this.MyMainControl.SetSpliterSize(false, this.MyProjectPanel.SpliterSize);
			this.MyProjectPanel.Show();
			this.MyMainControl.DrawControl();
		}

		/// <summary>
		/// Same pattern as ToolProject. The setting panel is also given the project panel's current
		/// work item each time it opens.
		/// </summary>
		private void ToolSetting(bool UpdateSpliter)
		{
			if (UpdateSpliter == true)
			{
				this.UpdateSpliterSize();
			}
			this.MyPicture.DisplayIndex = Symbol_Main;
			this.MyMainControl.SpliterMinimumSize = this.MySettingPanel.MinimumSize;
			this.MyMainControl.ScrollSpliterMaxX = this.MySettingPanel.MinimumSize.Width;
			this.MyMainControl.ScrollSpliterMaxY = this.MySettingPanel.MinimumSize.Height;
			this.MyMainControl.SpliterControl = this.MySettingPanel;
			this.MyMainControl.SetSpliterSize(false, this.MySettingPanel.SpliterSize);
			this.MySettingPanel.InstallWork(this.MyProjectPanel.WorkItem);
			this.MySettingPanel.Show();
			this.MyMainControl.DrawControl();
		}

		/// <summary>
		/// Same pattern as ToolProject, for the paint panel.
		/// </summary>
		private void ToolPaint(bool UpdateSpliter)
		{
			if (UpdateSpliter == true)
			{
				this.UpdateSpliterSize();
			}
			this.MyPicture.DisplayIndex = Symbol_Paint;
			this.MyMainControl.SpliterMinimumSize = this.MyPaintPanel.MinimumSize;
			this.MyMainControl.ScrollSpliterMaxX = this.MyPaintPanel.MinimumSize.Width;
			this.MyMainControl.ScrollSpliterMaxY = this.MyPaintPanel.MinimumSize.Height;
			this.MyMainControl.SpliterControl = this.MyPaintPanel;
			this.MyMainControl.SetSpliterSize(false, this.MyPaintPanel.SpliterSize);
			this.MyPaintPanel.Show();
			this.MyMainControl.DrawControl();
		}

		private void ToolImage(bool UpdateSpliter)
		{
			if (UpdateSpliter == true)
			{
				this.UpdateSpliterSize();
			}
			this.MyPicture.DisplayIndex = Symbol_Image;
			this.MyMainControl.SpliterMinimumSize = this.MyImagePanel.MinimumSize;
			this.MyMainControl.ScrollSpliterMaxX = this.MyImagePanel.MinimumSize.Width;
			this.MyMainControl.ScrollSpliterMaxY = this.MyImagePanel.MinimumSize.Height;
			this.MyMainControl.SpliterControl = this.MyImagePanel;
			this.MyMainControl.SetSpliterSize(false, this.MyImagePanel.SpliterSize);
			this.MyImagePanel.Show();
			this.MyMainControl.DrawControl();
		}

		private void ToolText(bool UpdateSpliter)
		{
			if (UpdateSpliter == true)
			{
				this.UpdateSpliterSize();
			}
			this.MyPicture.DisplayIndex = Symbol_Text;
			this.MyMainControl.SpliterMinimumSize = this.MyTextPanel.MinimumSize;
			this.MyMainControl.ScrollSpliterMaxX = this.MyTextPanel.MinimumSize.Width;
			this.MyMainControl.ScrollSpliterMaxY = this.MyTextPanel.MinimumSize.Height;
			this.MyMainControl.SpliterControl = this.MyTextPanel;
			this.MyMainControl.SetSpliterSize(false, this.MyTextPanel.SpliterSize);
			this.MyTextPanel.Show();
			this.MyMainControl.DrawControl();
		}

		/// <summary>
		/// Sets DisplayIndex 5 rather than Symbol_Animation, matching the animation case in
		/// UpdateSpliterSize and the help lookup.
		/// </summary>
		private void ToolAnimation(bool UpdateSpliter)
		{
			if (UpdateSpliter == true)
			{
				this.UpdateSpliterSize();
			}
			this.MyPicture.DisplayIndex = 5;
			this.MyMainControl.SpliterMinimumSize = this.MyAnimationPanel.MinimumSize;
			this.MyMainControl.ScrollSpliterMaxX = this.MyAnimationPanel.MinimumSize.Width;
			this.MyMainControl.ScrollSpliterMaxY = this.MyAnimationPanel.MinimumSize.Height;
			this.MyMainControl.SpliterControl = this.MyAnimationPanel;
			this.MyMainControl.SetSpliterSize(false, this.MyAnimationPanel.SpliterSize);
			this.MyAnimationPanel.Show();
			this.MyMainControl.DrawControl();
		}

		/// <summary>
		/// Apply in dialog mode. It copies the project panel's work item back into Arguments,
		/// clears the picture and panels, removes the work item and sets DialogResult OK, which
		/// makes ShowDialog return true. Without a work item the args are emptied. A work item
		/// whose type Arguments rejects shows message 14 and leaves the dialog open.
		/// </summary>
		private void ToolApply()
		{
			bool HasWorkItem;
			// Taken before the panels are cleared, so RemoveWork runs only if a work item existed
			// at the start.
			HasWorkItem = this.MyProjectPanel.WorkItem != null;
			// Prüfung
			if (this.MyProjectPanel.WorkItem != null)
			{
				if (Arguments.EqualsFileType(this.MyProjectPanel.WorkItem.FileType) == false)
				{
					TDDrawUser.TDMessageLineWindow.ShowInformation(this.MyLanguage[14], "");
					return;
				}
			}
			// Übernehmen
			if (this.MyProjectPanel.WorkItem != null)
			{
				this.Arguments.FileType = this.MyProjectPanel.WorkItem.FileType;
				this.Arguments.Name = this.MyProjectPanel.WorkItem.Name;
				this.Arguments.Extention = this.MyProjectPanel.WorkItem.FileExtention;
				// Image and animation items call UpdateItem before ByteArray and ImageFormat are
				// read, so the copied values are taken after that update; other types copy the
				// fields directly. Only animation and other types also pass Memory, Duration and
				// the item's ImageSize as DisplaySize.
				switch (MyProjectPanel.WorkItem.FileType)
				{
					case WelsaTroItem.File_Image:
						this.Arguments.Image = this.MyProjectPanel.WorkItem.Image;
						this.MyProjectPanel.UpdateItem();
						this.Arguments.ImageByteArray = this.MyProjectPanel.WorkItem.ByteArray;
						this.Arguments.ImageFormat = this.MyProjectPanel.WorkItem.ImageFormat;
						break;
					case WelsaTroItem.File_Animation:
						this.Arguments.Image = this.MyProjectPanel.WorkItem.Image;
						this.MyProjectPanel.UpdateItem();
						this.Arguments.ImageByteArray = this.MyProjectPanel.WorkItem.ByteArray;
						this.Arguments.ImageFormat = this.MyProjectPanel.WorkItem.ImageFormat;
						this.Arguments.Memory = this.MyProjectPanel.WorkItem.Memory;
						this.Arguments.Duration = this.MyProjectPanel.WorkItem.Duration;
						this.Arguments.DisplaySize = this.MyProjectPanel.WorkItem.ImageSize;
						break;
					default:
						this.Arguments.Image = this.MyProjectPanel.WorkItem.Image;
						this.Arguments.ImageByteArray = this.MyProjectPanel.WorkItem.ByteArray;
						this.Arguments.ImageFormat = this.MyProjectPanel.WorkItem.ImageFormat;
						this.Arguments.Memory = this.MyProjectPanel.WorkItem.Memory;
						this.Arguments.Duration = this.MyProjectPanel.WorkItem.Duration;
						this.Arguments.DisplaySize = this.MyProjectPanel.WorkItem.ImageSize;
						break;
				}
			}
			else
			{
				// With no work item every content field is reset, while FileType, Name and
				// Extention keep their values.
				this.Arguments.Image = null;
				this.Arguments.ImageByteArray = null;
				this.Arguments.ImageFormat = TDDrawImageFormat.Unknown;
				this.Arguments.Memory = null;
				this.Arguments.Duration = 0;
				this.Arguments.DisplaySize = default(Size);
				this.MyProjectPanel.UpdateItem();
			}
			// Aufräumen
			this.MyPicture.InstallItem(null);
			this.MyPaintPanel.InstallItem(null);
			this.MyImagePanel.InstallItem(null);
			this.MyTextPanel.InstallItem(null);
			this.MySettingPanel.InstallWork(null);
			this.MyAnimationPanel.InstallItem(null);
			if (HasWorkItem == true)
			{
				this.MyProjectPanel.RemoveWork();
			}
			this.MyWindow.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// The zoom button toggles between the picture's ZoomMax and 1; with ZoomMax 5, for
		/// example, pressed means 5 and released means 1. Resize, scroll and paint are then
		/// refreshed in that order.
		/// </summary>
		private void ToolZoom(bool Select)
		{
			this.MyPicture.Zoom = (Select) ? this.MyPicture.ZoomMax : 1;
			this.MyPicture.UpdateResize();
			this.MyPicture.UpdateScroll();
			this.MyPicture.UpdatePaint();
		}

		/// <summary>
		/// Undo. It takes the backward entry, calls RemoveSize for it and applies it to the
		/// picture. If UpdateRestore returns false, the whole history is cleared. Afterwards the
		/// undo buttons are refreshed and UpdateMouseMove is called on the device that got the wait
		/// cursor.
		/// </summary>
		private void ToolRestoreBackward()
		{
			this.MyWindow.Device.Cursor = Cursors.WaitCursor;
			WelsaTroRestoreItem RestoreItem;
			RestoreItem = this.MyPictureRestore.GetBackwardItem();
			this.MyPictureRestore.RemoveSize(RestoreItem);
			bool Result;
			Result = this.MyPicture.UpdateRestore(RestoreItem);
			if (Result == false)
			{
				this.MyPictureRestore.Clear();
			}
			this.UpdateRestore();
			this.MyWindow.Device.UpdateMouseMove();
		}

		/// <summary>
		/// Redo, the mirror of ToolRestoreBackward, using the forward entry.
		/// </summary>
		private void ToolRestoreForward()
		{
			this.MyWindow.Device.Cursor = Cursors.WaitCursor;
			WelsaTroRestoreItem RestoreItem;
			RestoreItem = this.MyPictureRestore.GetForwardItem();
			this.MyPictureRestore.RemoveSize(RestoreItem);
			bool Result;
			Result = this.MyPicture.UpdateRestore(RestoreItem);
			if (Result == false)
			{
				this.MyPictureRestore.Clear();
			}
			this.UpdateRestore();
			this.MyWindow.Device.UpdateMouseMove();
		}
		#endregion

		#region MainControl Event

		/// <summary>
		/// Shows the program info registered in InstallMain. It is subscribed only when ShowWindow
		/// is set (see Install(TDCommandLine)).
		/// </summary>
		private void MainControl_OpenEvent()
		{
			TDMainInfoWindow.ShowDialog(this.MyMainControl.InfoArgs);
			if (TDGlobalSetting.UseRestart)
			{
				this.MyWindow.Device.CloseWindow();
			}
		}

		/// <summary>
		/// In dialog mode, recognised by MyToolApply, closing the frame does not shut the instance
		/// down. The shared window stays alive, and RemoveDialog closes it.
		/// </summary>
		private void MainControl_CloseEvent()
		{
			if (this.MyToolApply != null)
			{
				return;
			}
			this.Close(false);
		}

		/// <summary>
		/// Acts only on button release. Help opens the topic for the visible panel by DisplayIndex
		/// 0 to 5. In dialog use, Close discards the work item and clears all panels. Standalone,
		/// up to three questions are asked in turn: unsaved work item, unsaved paint item, unsaved
		/// project. A Yes cancels the close and shows the project panel; otherwise Close(false)
		/// runs.
		/// </summary>
		private void MainControl_ClickEvent(bool Down, TDWindowFieldType FieldType)
		{
			if (Down == true)
			{
				return;
			}
			if (FieldType == TDWindowFieldType.Help)
			{
				switch (MyPicture.DisplayIndex)
				{
					case 0:
						TDDrawUser.TDHelpReaderWindow.ShowDialog("PicturePaint", "PicturePaint.tdhr", "ProjectField");
						break;
					case 1:
						TDDrawUser.TDHelpReaderWindow.ShowDialog("PicturePaint", "PicturePaint.tdhr", "SettingField");
						break;
					case 2:
						TDDrawUser.TDHelpReaderWindow.ShowDialog("PicturePaint", "PicturePaint.tdhr", "DrawField");
						break;
					case 3:
						TDDrawUser.TDHelpReaderWindow.ShowDialog("PicturePaint", "PicturePaint.tdhr", "ImageField");
						break;
					case 4:
						TDDrawUser.TDHelpReaderWindow.ShowDialog("PicturePaint", "PicturePaint.tdhr", "TextField");
						break;
					case 5:
						TDDrawUser.TDHelpReaderWindow.ShowDialog("PicturePaint", "PicturePaint.tdhr", "AnimationField");
						break;
					default:
						TDDrawUser.TDHelpReaderWindow.ShowDialog("PicturePaint", "PicturePaint.tdhr", null);
						break;
				}
			}
			else
			{
				if (FieldType == TDWindowFieldType.Close)
				{
					// Arguments is non-null only after ShowDialog, so this is the dialog path. No
					// questions are asked here, because edits are only handed back through Apply.
					if (this.Arguments != null)
					{
						this.MyProjectPanel.UpdateItem();
						this.MyPicture.InstallItem(null);
						this.MyPaintPanel.InstallItem(null);
						this.MyImagePanel.InstallItem(null);
						this.MyTextPanel.InstallItem(null);
						this.MySettingPanel.InstallWork(null);
						this.MyAnimationPanel.InstallItem(null);
						this.MyProjectPanel.RemoveWork();
					}
					else
					{
						if (this.MyProjectPanel.WorkItem != null)
						{
							// Update or MustSave marks unsaved changes. A Yes sets CancelClose,
							// selects the project button and shows the project panel.
							if (this.MyProjectPanel.WorkItem.Update == true || this.MyProjectPanel.WorkItem.MustSave == true)
							{
								if (TDDrawUser.TDMessageLineWindow.ShowQuestion(this.MyLanguage[11]) == DialogResult.Yes)
								{
									MyMainControl.CancelClose = true;
									this.MyMainControl.SelectGroupButton(Symbol_Project, 1);
									this.ToolProject(true);
									return;
								}
							}
						}
						// The paint item is checked only when it differs from the work item, so
						// the same item is not asked about twice.
						if (this.MyPicture.PaintItem != null && this.MyProjectPanel.WorkItem != this.MyPicture.PaintItem)
						{
							if (this.MyPicture.PaintItem.Update == true || this.MyPicture.PaintItem.MustSave == true)
							{
								if (TDDrawUser.TDMessageLineWindow.ShowQuestion(this.MyLanguage[12]) == DialogResult.Yes)
								{
									MyMainControl.CancelClose = true;
									this.MyMainControl.SelectGroupButton(Symbol_Project, 1);
									this.ToolProject(true);
									return;
								}
							}
						}
						if (this.MyPicture.ProjectItem != null)
						{
							if (this.MyPicture.ProjectItem.MustSave == true)
							{
								if (TDDrawUser.TDMessageLineWindow.ShowQuestion(this.MyLanguage[13]) == DialogResult.Yes)
								{
									MyMainControl.CancelClose = true;
									this.MyMainControl.SelectGroupButton(Symbol_Project, 1);
									this.ToolProject(true);
									return;
								}
							}
						}
						Close(false);
					}
				}
			}
		}

		/// <summary>
		/// Acts only on release and dispatches by button ID; the zoom button passes its own Select
		/// state.
		/// </summary>
		private void MainControl_ToolClickEvent(bool Down, TDMainToolItem Item, int ID)
		{
			if (Down == true)
			{
				return;
			}
			switch (ID)
			{
				case Symbol_Project:
					this.ToolProject(true);
					break;
				case Symbol_Main:
					this.ToolSetting(true);
					break;
				case Symbol_Paint:
					this.ToolPaint(true);
					break;
				case Symbol_Image:
					this.ToolImage(true);
					break;
				case Symbol_Text:
					this.ToolText(true);
					break;
				case Symbol_Animation:
					this.ToolAnimation(true);
					break;
				case Symbol_Apply:
					this.ToolApply();
					break;
				case Symbol_Zoom:
					this.ToolZoom(Item.Select);
					break;
				case Symbol_RestoreBackward:
					this.ToolRestoreBackward();
					break;
				case Symbol_RestoreForward:
					this.ToolRestoreForward();
					break;
			}
		}
		#endregion
		#region Other Event

		/// <summary>
		/// Routes the picture's current PaintItem to the editing panels by type: images go to
		/// paint, image and text, animations to the animation panel, and other types to none. The
		/// setting panel always receives the project panel's work item, and then the tools are
		/// refreshed.
		/// </summary>
		private void ProjectPanel_UpdateEvent()
		{
			if (this.MyPicture.PaintItem == null)
			{
				this.MyPaintPanel.InstallItem(null);
				this.MyImagePanel.InstallItem(null);
				this.MyTextPanel.InstallItem(null);
				this.MyAnimationPanel.InstallItem(null);
			}
			else
			{
				switch (this.MyPicture.PaintItem.FileType)
				{
					case WelsaTroItem.File_Image:
						this.MyPaintPanel.InstallItem(MyPicture.PaintItem);
						this.MyImagePanel.InstallItem(this.MyPicture.PaintItem);
						this.MyTextPanel.InstallItem(this.MyPicture.PaintItem);
						this.MyAnimationPanel.InstallItem(null);
						break;
					case WelsaTroItem.File_Animation:
						this.MyPaintPanel.InstallItem(null);
						this.MyImagePanel.InstallItem(null);
						this.MyTextPanel.InstallItem(null);
						this.MyAnimationPanel.InstallItem(this.MyPicture.PaintItem);
						break;
					default:
						this.MyPaintPanel.InstallItem(null);
						this.MyImagePanel.InstallItem(null);
						this.MyTextPanel.InstallItem(null);
						this.MyAnimationPanel.InstallItem(null);
						break;
				}
			}
			this.MySettingPanel.InstallWork(this.MyProjectPanel.WorkItem);
			this.UpdateToolButton();
		}

		private void ProjectPanel_ImageEvent(WelsaTroItem PaintItem)
		{
		}

		/// <summary>
		/// Passes the item chosen in the project panel to the animation panel's UpdateImage.
		/// </summary>
		private void ProjectPanel_AnimationEvent(WelsaTroItem PaintItem)
		{
			this.MyAnimationPanel.UpdateImage(PaintItem);
		}

		private void SettingPanel_RestoreEvent()
		{
			this.UpdateRestore();
		}

		/// <summary>
		/// The picture reports each change as a restore entry made of a compression flag, the
		/// affected rectangle and bytes; the entry is added to the backward history. In paint view
		/// (2) the paint panel's palette is refreshed, and in text view (4) the text panel's font
		/// column and palette. The undo buttons are refreshed last.
		/// </summary>
		private void Picture_RestoreEvent(bool UseCompress, Rectangle Rect, byte[] ByteArray)
		{
			this.MyPictureRestore.AddBackward(UseCompress, Rect, ByteArray);
			switch(this.MyPicture.DisplayIndex)
			{
				case 2:
					this.MyPaintPanel.UpdateUserPalette();
					break;
				case 4:
					this.MyTextPanel.UpdateFontColumn();
					this.MyTextPanel.UpdateUserPalette();
					break;
			}
			this.UpdateRestore();
		}

		/// <summary>
		/// Mirrors changes in picture state into the matching panels by update type. It reacts to
		/// project changes by reinstalling items and refreshing the tools.
		/// </summary>
		private void Picture_UpdateEvent(WelsaTroUpdate Type)
		{
			switch(Type)
			{
				case WelsaTroUpdate.PaintToolIndex:
					this.MyPaintPanel.UpdateToolIndex(this.MyPicture.PaintToolIndex);
					break;
				case WelsaTroUpdate.PaintLineSize:
					this.MyPaintPanel.UpdateLineSize(this.MyPicture.PaintLineSize);
					break;
				case WelsaTroUpdate.PaintRoundSize:
					this.MyPaintPanel.UpdateRoundSize(this.MyPicture.PaintRoundSize);
					break;
				case WelsaTroUpdate.PaintRotationAngle:
					this.MyPaintPanel.UpdateRotationAngle(this.MyPicture.PaintRotationAngle);
					break;
				case WelsaTroUpdate.PaintColor:
					this.MyPaintPanel.UpdatePaintColor(this.MyPicture.PaintColor);
					break;
				case WelsaTroUpdate.PaintColorArray:
					this.MyPaintPanel.UpdatePaintColorArray(this.MyPicture.PaintMultiColorItem);
					break;
				case WelsaTroUpdate.PaintAlpha:
					this.MyPaintPanel.UpdatePaintAlpha(this.MyPicture.PaintAlpha);
					break;
				case WelsaTroUpdate.PaintAlphaArray:
					this.MyPaintPanel.UpdatePaintAlphaArray(this.MyPicture.PaintMultiAlphaItem);
					break;
				case WelsaTroUpdate.ImageZoom:
					// The zoom button is pressed for any zoom other than 1: 3 means pressed, 1
					// means released. When it already matches, the method returns without
					// repainting the tool bar.
					bool SelectZoom;
					SelectZoom = (this.MyPicture.Zoom == 1) ? false : true;
					if (this.MyToolZoom.Select == SelectZoom)
					{
						return;
					}
					this.MyToolZoom.Select = SelectZoom;
					this.MyMainControl.UpdatePaint();
					this.MyMainControl.UpdateToolClip();
					break;
				case WelsaTroUpdate.ImageGroup:
					this.MyImagePanel.UpdateImageGroup();
					break;
				case WelsaTroUpdate.ImageRotationAngle:
					this.MyImagePanel.UpdateRotationAngle(this.MyPicture.ImageRotationAngle);
					break;
				case WelsaTroUpdate.ImageToolIndex:
					this.MyImagePanel.UpdateToolIndex(this.MyPicture.ImageToolIndex);
					break;
				case WelsaTroUpdate.ImageOver:
					this.MyImagePanel.UpdateImageOver();
					break;
				case WelsaTroUpdate.ImagePreview:
					this.MyImagePanel.UpdatePreview();
					break;
				case WelsaTroUpdate.ProjectMainAdd:
					// A project was added: the setting, image, animation and project panels
					// receive it, in that order.
					this.MySettingPanel.InstallProject(this.MyPicture.ProjectItem);
					this.MyImagePanel.InstallProject(this.MyPicture.ProjectItem);
					this.MyAnimationPanel.InstallProject(this.MyPicture.ProjectItem);
					this.MyProjectPanel.AddProject(this.MyPicture.ProjectItem);
					this.UpdateToolButton();
					break;
				case WelsaTroUpdate.ProjectMainRemove:
					this.MyAnimationPanel.InstallProject(null);
					this.MyImagePanel.InstallProject(null);
					this.MySettingPanel.InstallProject(null);
					this.MyProjectPanel.RemoveProject();
					this.UpdateToolButton();
					GC.Collect();
					break;
				case WelsaTroUpdate.ProjectWorkAdd:
					// Routes the new PaintItem by type, as ProjectPanel_UpdateEvent does. Only a
					// work addition also installs the item in the setting panel; the project panel
					// gets it through AddWork.
					switch (this.MyPicture.PaintItem.FileType)
					{
						case WelsaTroItem.File_Image:
							this.MyPaintPanel.InstallItem(this.MyPicture.PaintItem);
							this.MyImagePanel.InstallItem(this.MyPicture.PaintItem);
							this.MyTextPanel.InstallItem(this.MyPicture.PaintItem);
							this.MyAnimationPanel.InstallItem(null);
							break;
						case WelsaTroItem.File_Animation:
							this.MyPaintPanel.InstallItem(null);
							this.MyImagePanel.InstallItem(null);
							this.MyTextPanel.InstallItem(null);
							this.MyAnimationPanel.InstallItem(this.MyPicture.PaintItem);
							break;
						default:
							this.MyPaintPanel.InstallItem(null);
							this.MyImagePanel.InstallItem(null);
							this.MyTextPanel.InstallItem(null);
							this.MyAnimationPanel.InstallItem(null);
							break;
					}
					this.MySettingPanel.InstallWork(this.MyPicture.PaintItem);
					this.MyProjectPanel.AddWork(this.MyPicture.PaintItem);
					this.UpdateToolButton();
					break;
				case WelsaTroUpdate.ProjectWorkRemove:
					// Removals clear the editing panels, refresh the tools and force a garbage
					// collection.
					this.MyPaintPanel.InstallItem(null);
					this.MyImagePanel.InstallItem(null);
					this.MyTextPanel.InstallItem(null);
					this.MyAnimationPanel.InstallItem(null);
					this.MySettingPanel.InstallWork(null);
					this.MyProjectPanel.RemoveWork();
					this.UpdateToolButton();
					GC.Collect();
					break;
				case WelsaTroUpdate.ProjectPaintAdd:
					switch (this.MyPicture.PaintItem.FileType)
					{
						case WelsaTroItem.File_Image:
							this.MyPaintPanel.InstallItem(this.MyPicture.PaintItem);
							this.MyImagePanel.InstallItem(this.MyPicture.PaintItem);
							this.MyTextPanel.InstallItem(this.MyPicture.PaintItem);
							this.MyAnimationPanel.InstallItem(null);
							break;
						case WelsaTroItem.File_Animation:
							this.MyPaintPanel.InstallItem(null);
							this.MyImagePanel.InstallItem(null);
							this.MyTextPanel.InstallItem(null);
							this.MyAnimationPanel.InstallItem(this.MyPicture.PaintItem);
							break;
						default:
							this.MyPaintPanel.InstallItem(null);
							this.MyImagePanel.InstallItem(null);
							this.MyTextPanel.InstallItem(null);
							this.MyAnimationPanel.InstallItem(null);
							break;
					}
					this.MyProjectPanel.AddPaint(this.MyPicture.PaintItem);
					this.UpdateToolButton();
					break;
				case WelsaTroUpdate.ProjectPaintRemove:
					this.MyPaintPanel.InstallItem(null);
					this.MyImagePanel.InstallItem(null);
					this.MyTextPanel.InstallItem(null);
					this.MyAnimationPanel.InstallItem(null);
					this.MyProjectPanel.RemovePaint();
					this.UpdateToolButton();
					GC.Collect();
					break;
				case WelsaTroUpdate.ProjectImage:
					this.MyProjectPanel.UpdateImage();
					break;
				case WelsaTroUpdate.SettingImage:
					this.MySettingPanel.UpdateImage();
					break;
				case WelsaTroUpdate.SettingMemory:
					this.MySettingPanel.UpdateMemory();
					break;
				case WelsaTroUpdate.TextToolIndex:
					this.MyTextPanel.UpdateToolIndex();
					break;
				case WelsaTroUpdate.TextRotationAngle:
					this.MyTextPanel.UpdateRotationAngle();
					break;
				case WelsaTroUpdate.TextClipboard:
					this.MyTextPanel.UpdateClipboard();
					break;
				case WelsaTroUpdate.AnimationToolIndex:
					this.MyAnimationPanel.UpdateToolIndex();
					break;
				case WelsaTroUpdate.AnimationImageButtonIndex:
					this.MyAnimationPanel.UpdateImageButtonIndex();
					break;
			}
		}

		private void Picture_ImageEvent(WelsaTroImageItem Item)
		{
			this.MyImagePanel.AddImageItem(Item);
		}

		/// <summary>
		/// With UseChanged the animation panel's current image is replaced through ChangedImage;
		/// otherwise AddImage adds the image.
		/// </summary>
		private void Picture_AnimationEvent(bool UseChanged, TDDrawImage Image)
		{
			if (UseChanged == true)
			{
				this.MyAnimationPanel.ChangedImage(Image);
			}
			else
			{
				this.MyAnimationPanel.AddImage(Image);
			}
		}

		private void Picture_AnimationImageEvent(TDAnimationImage ImageItem)
		{
			this.MyAnimationPanel.AddImageItem(ImageItem);
		}
		#endregion

		#region Dialog

		/// <summary>
		/// Closes the shared dialog instance if one exists; before the first ShowDialog it does
		/// nothing.
		/// </summary>
		public static void RemoveDialog(bool UseSave)
		{
			if (MyPaintWindow == null)
			{
				return;
			}
			MyPaintWindow.Close(UseSave);
		}

		/// <summary>
		/// Creates the shared dialog window with KeepAlive on the first call. Later calls reuse it
		/// with a manual start position, so it opens at its current Location. Each call installs
		/// the args and blocks until the dialog ends. Returns true only when ToolApply has set
		/// DialogResult OK, in which case Args holds the edited item.
		/// </summary>
		public static bool ShowDialog(WelsaTroArgs Args)
		{
			if (MyPaintWindow != null)
			{
				MyPaintWindow.MyWindow.StartPosition = FormStartPosition.Manual;
				MyPaintWindow.Install(Args);
			}
			else
			{
				MyPaintWindow = new WelsaTroWindow(true);
				MyPaintWindow.MyWindow.KeepAlive = true;
				MyPaintWindow.Install(Args);
			}
			if (MyPaintWindow.MyWindow.ShowDialog() == DialogResult.OK)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Standalone start. It loads global values, applies the language arguments and shows help
		/// if asked; otherwise it runs the window until it closes and then saves global values.
		/// With MultiLanguage=Save it only writes the language XML for four modules and returns.
		/// </summary>
		public static void Run()
		{
			TDGlobalSetting.LoadValues();
			TDCommandLine Command;
			Command = new TDCommandLine();
			string SaveValue;
			SaveValue = Command.GetValueString("MultiLanguage", null);
			if (SaveValue == "Save")
			{
				TDMultiLanguage.SaveBeginXml("de,en", "en");
				TDMultiLanguage.SaveModule(typeof(TDDrawControlLanguage));
				TDMultiLanguage.SaveModule(typeof(TDFileThumbnailLanguage));
				TDMultiLanguage.SaveModule(typeof(TDMediaPlayer.TDMediaLanguage));
				TDMultiLanguage.SaveModule(typeof(WelsaTroLanguage));
				TDMultiLanguage.SaveEndXml();
				return;
			}
			string ISOLangauge;
			// When a language XML is available, each module loads its texts for the chosen
			// language; otherwise each module just gets the two-letter language name. The language
			// comes from the command line, falling back to the display language.
			if (TDMultiLanguage.LoadBeginXml() == true)
			{
				ISOLangauge = Command.GetValueString("MultiLanguage", TDGlobalSetting.DisplayISOLanguage);
				TDMultiLanguage.LoadModule(typeof(TDDrawControlLanguage), ISOLangauge);
				TDMultiLanguage.LoadModule(typeof(TDFileThumbnailLanguage), ISOLangauge);
				TDMultiLanguage.LoadModule(typeof(TDMediaPlayer.TDMediaLanguage), ISOLangauge);
				TDMultiLanguage.LoadModule(typeof(WelsaTroLanguage), ISOLangauge);
				TDMultiLanguage.LoadEndXml();
			}
			else
			{
				ISOLangauge = Command.GetValueString("MultiLanguage", TDGlobalSetting.DisplayISOLanguage);
				TDDrawControlLanguage.TwoLetterISOLanguageName = ISOLangauge;
				TDFileThumbnailLanguage.TwoLetterISOLanguageName = ISOLangauge;
				TDMediaPlayer.TDMediaLanguage.TwoLetterISOLanguageName = ISOLangauge;
				WelsaTroLanguage.TwoLetterISOLanguageName = ISOLangauge;
			}
			// Help shows the usage window with the file extension info and returns without opening
			// the editor.
			if (Command.ContainsValue("Help"))
			{
				TDHelpMessageWindow MessageWindw;
				MessageWindw = new TDHelpMessageWindow();
				MessageWindw.UseFilePath = true;
				MessageWindw.FileExtension = ".ppp .ppc .tdp .tda ...";
				MessageWindw.FileName = "Project.ppp";
				MessageWindw.Install();
				MessageWindw.Show();
				return;
			}
			WelsaTroWindow PaintWindow;
			PaintWindow = new WelsaTroWindow(false);
			// The file is installed before Application.Run starts the message loop. SaveValues
			// runs only after that loop returns.
			PaintWindow.Install(Command);
			Application.Run(PaintWindow.MyWindow);
			TDGlobalSetting.SaveValues();
		}
		#endregion
	}
}
