/*
 * Drives a side panel for image painting that has three sections: drawing settings (transparent
 * colour, rotation angle, lever length), a list of the project's other image files with width,
 * height and count inputs for slicing, and a list of image groups. Every value, button and image
 * control is addressed by an index constant, and the base class's events are dispatched on
 * Sender.Index. Slicing turns the selected file into grid tiles that are added to the current
 * group and queued on MyImageThread for 40x40 thumbnails; ImageThread_ResultEvent stores each
 * result and chains RunNext. Picture must be assigned before any other member runs, and
 * InstallProject comes before InstallItem so the file list can be filled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using TDDraw;
using TDDrawUser;

namespace WelsaTro
{
	/// <summary>
	/// 絵画ＰＯＷイメージパネルのクラスです。
	/// </summary>
	public class WelsaTroImagePanel : TDDisplayControl
	{
		#region プロパティ識別子

		/// <summary>
		/// Symbol numbers passed as the third argument to AddImageLine and AddButtonImageLine;
		/// ControlPadding and the column text padding also reuse Symbol_Height's value of 10 as a
		/// pixel amount.
		/// </summary>
		private const int Symbol_RotationAngle = 0;
		private const int Symbol_LeverLength = 1;
		private const int Symbol_Insert = 2;
		private const int Symbol_GroupMultiSelect = 3;
		private const int Symbol_ImageInsert = 4;
		private const int Symbol_Remove = 5;
		private const int Symbol_CountY = 6;
		private const int Symbol_CountX = 7;
		private const int Symbol_GroupHide = 8;
		private const int Symbol_Width = 9;
		private const int Symbol_Height = 10;

		/// <summary>
		/// Section indices; Group_ClickEvent maps each one to a help topic.
		/// </summary>
		private const int Group_Setting = 0;
		private const int Group_Image = 1;
		private const int Group_Item = 2;

		/// <summary>
		/// Value control indices; Value_Count sizes ValueArray, and the three value event handlers
		/// switch on these.
		/// </summary>
		private const int Value_RotationAngle = 0;
		private const int Value_RotationLever = 1;
		private const int Value_ImageWidth = 2;
		private const int Value_ImageHeight = 3;
		private const int Value_ImageCountX = 4;
		private const int Value_ImageCountY = 5;
		private const int Value_GroupName = 6;
		private const int Value_Count = 7;

		/// <summary>
		/// Button indices; Button_Count sizes ButtonArray and Button_ClickEvent switches on them.
		/// </summary>
		private const int Button_TransparentColor = 0;
		private const int Button_RotationLever = 1;
		private const int Button_ImageToGroup = 2;
		private const int Button_ImageInsert = 3;
		private const int Button_GroupInsert = 4;
		private const int Button_GroupSelect = 5;
		private const int Button_GroupHide = 6;
		private const int Button_GroupRemove = 7;
		private const int Button_Count = 8;

		/// <summary>
		/// Image indices; Image_Count sizes ImageArray, and Image_RotationAngle is the 0 passed to
		/// the first AddImageLine.
		/// </summary>
		private const int Image_RotationAngle = 0;
		private const int Image_ImageWidth = 1;
		private const int Image_ImageHeight = 2;
		private const int Image_ImageCountX = 3;
		private const int Image_ImageCountY = 4;
		private const int Image_Count = 5;

		#endregion

		#region フィールド

		/// <summary>
		/// Group list control whose SelectEvent and RemoveEvent drive the current group of
		/// MyPicture.
		/// </summary>
		private WelsaTroImageGroupControl MyImageGroup;
		/// <summary>
		/// File list whose row Tags are WelsaTroItem objects; every slicing handler reads the
		/// selected row's Tag.
		/// </summary>
		private TDColumnControl MyColumn;
		/// <summary>
		/// Background worker that builds the 40x40 tile thumbnails and reports each one through
		/// ImageThread_ResultEvent.
		/// </summary>
		private WelsaTroImageThread MyImageThread;
		/// <summary>
		/// Read without null checks by most methods, so it must be set through Picture first.
		/// </summary>
		private WelsaTroControl MyPicture;
		/// <summary>
		/// Null until InstallProject receives a project; group insert, rename and remove
		/// dereference it directly.
		/// </summary>
		private WelsaTroProject MyProject;
		/// <summary>
		/// Set from MinimumSize.Width once InstallPanel has built the layout.
		/// </summary>
		private int MySpliterSize;
		private TDSetting MySetting;

		#endregion

		#region アクセッサ

		/// <summary>
		/// スプリッタのサイズを取得または設定します。
		/// </summary>
		public int SpliterSize
		{
			get
			{
				return MySpliterSize;
			}
			set
			{
				MySpliterSize = value;
			}
		}

		/// <summary>
		/// 絵画コントロールを取得または設定します。
		/// </summary>
		public WelsaTroControl Picture
		{
			get
			{
				return MyPicture;
			}
			set
			{
				MyPicture = value;
			}
		}

		#endregion

		#region 構築/消滅

		/// <summary>
		/// クラスのインスタンスを初期化します。
		/// </summary>
		public WelsaTroImagePanel()
		{
			Language = WelsaTroLanguage.PicturePaintImagePanelText;
			// Fetched but not read again in this class.
			MySetting = TDSetting.GetModuleAlways("WelsaTroImagePanel");
			// Picks one of three icon sizes for the 20x20 symbol according to the global zoom.
			SymbolImage = TDGlobalSetting.ZoomImage(Properties.Resources.ImagePanelSmall, Properties.Resources.ImagePanelMiddle, Properties.Resources.ImagePanelLarge, 20, 20);
			SymbolSize = TDGlobalSetting.ZoomSize(20, 20);
			Padding = TDGlobalSetting.ZoomPadding(5);
			// Pads 10 units left and right and 5 top and bottom, scaled by the zoom.
			ControlPadding = TDGlobalSetting.ZoomPadding(Symbol_Height, 5, Symbol_Height, 5);

			// The arrays are allocated before InstallPanel, whose Add calls take indices within
			// these counts.
			ValueArray = new TDValueControl[Value_Count];
			ButtonArray = new TDButtonControl[Button_Count];
			ImageArray = new TDImageControl[Image_Count];

			InstallPanel();
		}

		#endregion

		#region 初期化

		/// <summary>
		/// Creates the group list and wires its select and remove events; InstallPanel calls this
		/// before AddControlBottom reads the control's Size.
		/// </summary>
		private void InstallImageGroup()
		{
			MyImageGroup = new WelsaTroImageGroupControl();
			MyImageGroup.SelectEvent += ImageGroup_SelectEvent;
			MyImageGroup.RemoveEvent += ImageGroup_RemoveEvent;
		}
		/// <summary>
		/// Created first in InstallPanel so the thread exists before any item can be queued.
		/// </summary>
		private void InstallImageThread()
		{
			MyImageThread = new WelsaTroImageThread();
			MyImageThread.ResultEvent += new TDThread.ResultHandle(ImageThread_ResultEvent);
		}
		private void InstallColumn()
		{
			MyColumn = new TDColumnControl();
			MyColumn.UseNoUnselected = true;
			MyColumn.SelectEvent += Column_SelectEvent;
			MyColumn.SortEvent += Column_SortEvent;
			// Vertically centres the text in a 40-unit thumbnail row: at zoom 1 with a 12-pixel
			// font, h = (40 - 12) / 2 = 14, so the top padding is 19 and the bottom padding is 20.
			int image_size = TDGlobalSetting.ZoomInt32(40);
			int image_padding = TDGlobalSetting.ZoomInt32(5);
			int h = (image_size - MyColumn.Font.Height) / 2;
			MyColumn.TextPadding = new Padding(
				TDGlobalSetting.ZoomInt32(Symbol_Height),
				h + image_padding,
				TDGlobalSetting.ZoomInt32(Symbol_Height),
				h + image_padding + 1);
			MyColumn.ImageLocation = new Point(image_padding, image_padding);
			// The first column holds only the thumbnail, so its width is the image plus padding on
			// both sides, minus the text padding the column adds itself.
			MyColumn.AddColumnItem(new TDColumnItem((image_size + image_padding * 2) - MyColumn.ColumnTextPadding.Horizontal - 1, Language[14], null));
			MyColumn.AddColumnItem(new TDColumnItem(TDColumnStyleFlags.SortUp | TDColumnStyleFlags.SortDown, Language[13], null));
			MyColumn.AddColumnItem(new TDColumnItem(TDColumnStyleFlags.UseUp, "      ", Language[15], null));
			MyColumn.ColumnAutoSize();
			MyColumn.UpdateList();
		}
		#endregion

		#region インストール

		/// <summary>
		/// Builds the three sections top to bottom; each AddGroup to AddGroupEnd block and each
		/// AddLine to AddLineEnd block must stay paired and in this order.
		/// </summary>
		private void InstallPanel()
		{
			InstallImageThread();
			int padding = TDGlobalSetting.ZoomInt32(5);
			AddGroup(false, Group_Setting, null, null, 1, 0);
			AddButtonColorAlpha(false, true, 0, Button_TransparentColor, 0, 0xFFFF0000, null, 4);
			AddLine(0);
			AddImageLine(0, 0, 0, null, 5);
			AddValueDecimalLine(true, true, 0, Value_RotationAngle, 359, 0, 360, 0.1m);
			AddButtonImageLine(padding, 1, Button_RotationLever, null, 6);
			AddValueInt32Line(true, true, 0, Value_RotationLever, 999, 5, 2000);
			AddLineEnd(true, true);
			AddGroupEnd(padding);
			AddGroup(false, Group_Image, null, null, 2, 0);
			AddButtonImage(false, false, 0, 0, Button_ImageToGroup, 2, null, 7);
			AddButtonImage(false, true, 0, 0, Button_ImageInsert, 4, null, 8);
			AddLine(0);
			AddImageLine(0, Image_ImageWidth, Symbol_Width, null, 9);
			AddValueInt32Line(true, true, 0, Value_ImageWidth, 1999, 2, 1000000);
			AddImageLine(padding, Image_ImageHeight, Symbol_Height, null, 10);
			AddValueInt32Line(true, true, 0, Value_ImageHeight, 1999, 2, 1000000);
			AddLineEnd(true, true);
			AddLine(0);
			AddImageLine(0, Image_ImageCountX, Symbol_CountX, null, 11);
			AddValueInt32Line(true, true, 0, Value_ImageCountX, 100, 1, 100);
			AddImageLine(padding, Image_ImageCountY, Symbol_CountY, null, 12);
			AddValueInt32Line(true, true, 0, Value_ImageCountY, 100, 1, 100);
			AddLineEnd(true, true);
			// The column has to exist before the next line reads its header and row heights; the
			// list is sized to the header plus five rows.
			InstallColumn();
			AddControl(true, true, true, 0, 0, MyColumn, new Size(0, MyColumn.ColumnHeight + (MyColumn.RowHeight * 5)));
			AddGroupEnd(padding);
			AddGroup(false, Group_Item, null, null, 3, 0);
			AddButtonImage(false, false, 0, 0, Button_GroupInsert, 2, null, 16);
			AddButtonImage(false, false, 0, 0, Button_GroupSelect, 3, null, 19);
			AddButtonImage(false, true, 0, 0, Button_GroupHide, 8, null, 17);
			AddLine(0);
			AddButtonImageLine(0, Button_GroupRemove, Symbol_Remove, null, 18);
			AddValueTextLine(true, false, 0, Value_GroupName, "12345678901234567890", 100);
			AddLineEnd(true, true);
			// The group list goes last, as the bottom-anchored control of the final section.
			InstallImageGroup();
			AddControlBottom(true, true, true, 0, 0, MyImageGroup, MyImageGroup.Size);
			AddGroupBottom();
			MySpliterSize = MinimumSize.Width;
		}
		#endregion

		#region 設定

		/// <summary>
		/// With a project, Insert is enabled only outside multi-select mode and Select is always
		/// enabled; the Select button's pressed state mirrors UseMultiSelect.
		/// </summary>
		private void SetProjectEnabled(bool UpdatePaint)
		{
			if (MyProject == null)
			{
				// With no project, the method exits early once IsButtonEnabled reports the select
				// button in the disabled state, so no disable or repaint is repeated.
				if (IsButtonEnabled(Button_GroupSelect, false))
				{
					return;
				}
				SetButtonEnabled(UpdatePaint, Button_GroupInsert, false);
				SetButtonEnabled(false, Button_GroupSelect, false);
			}
			else
			{
				SetButtonEnabled(UpdatePaint, Button_GroupInsert, !MyImageGroup.UseMultiSelect);
				SetButtonEnabled(false, Button_GroupSelect, true);
			}
			SetButtonSelected(UpdatePaint, Button_GroupSelect, MyImageGroup.UseMultiSelect);
		}
		/// <summary>
		/// Slicing needs both a selected file row and a current group in MyPicture; otherwise the
		/// inputs are disabled and reset to 2 for width and height and 1 for the counts.
		/// </summary>
		private void SetImageEnabled(bool UpdatePaint)
		{
			TDRowItem SelectItem = MyColumn.RowSelectItem;
			if (SelectItem == null || MyPicture.ImageGroup == null)
			{
				base.SetImageEnabled(UpdatePaint, Image_ImageWidth, false);
				base.SetImageEnabled(UpdatePaint, Image_ImageHeight, false);
				base.SetImageEnabled(UpdatePaint, Image_ImageCountX, false);
				base.SetImageEnabled(UpdatePaint, Image_ImageCountY, false);
				SetButtonEnabled(UpdatePaint, Button_ImageToGroup, false);
				SetValueEnabled(UpdatePaint, Value_ImageWidth, false, 2);
				SetValueEnabled(UpdatePaint, Value_ImageHeight, false, 2);
				SetValueEnabled(UpdatePaint, Value_ImageCountX, false, 1);
				SetValueEnabled(UpdatePaint, Value_ImageCountY, false, 1);
			}
			else
			{
				WelsaTroItem Item = (WelsaTroItem)SelectItem.Tag;
				base.SetImageEnabled(UpdatePaint, Image_ImageWidth, true);
				base.SetImageEnabled(UpdatePaint, Image_ImageHeight, true);
				base.SetImageEnabled(UpdatePaint, Image_ImageCountX, true);
				base.SetImageEnabled(UpdatePaint, Image_ImageCountY, true);
				SetButtonEnabled(UpdatePaint, Button_ImageToGroup, true);
				// The defaults make one tile the size of the whole file: width and height equal
				// the image size and both counts are 1.
				SetValueEnabled(UpdatePaint, Value_ImageWidth, true, Item.ImageSize.Width);
				SetValueEnabled(UpdatePaint, Value_ImageHeight, true, Item.ImageSize.Height);
				SetValueEnabled(UpdatePaint, Value_ImageCountX, true, 1);
				SetValueEnabled(UpdatePaint, Value_ImageCountY, true, 1);
			}
			// Inserting a whole file depends only on a row being selected, not on a current group.
			SetButtonEnabled(UpdatePaint, Button_ImageInsert, SelectItem != null);
		}
		/// <summary>
		/// Remove and the name box work only on a single current group, so they are disabled with
		/// no group or in multi-select mode; Hide needs only a current group.
		/// </summary>
		private void SetGroupEnabled(bool UpdatePaint)
		{
			if (MyPicture.ImageGroup == null || MyImageGroup.UseMultiSelect)
			{
				// Exits early when Remove is already disabled, so the name box is not cleared and
				// repainted again.
				if (!IsButtonEnabled(Button_GroupRemove))
				{
					return;
				}
				SetButtonEnabled(UpdatePaint, Button_GroupRemove, false);
				SetValueEnabled(UpdatePaint, Value_GroupName, false, string.Empty);
			}
			else
			{
				SetButtonEnabled(UpdatePaint, Button_GroupRemove, true);
				SetValueEnabled(UpdatePaint, Value_GroupName, true, MyPicture.ImageGroup.Name);
			}
			SetButtonEnabled(UpdatePaint, Button_GroupHide, MyPicture.ImageGroup != null);
		}
		/// <summary>
		/// Returns early when IsButtonEnabled reports the lever button already in the requested
		/// state; otherwise it toggles the angle icon, lever button and both inputs, and reloads
		/// the angle and lever length from MyPicture.
		/// </summary>
		private void SetRotationEnabled(bool UpdatePaint, bool Enabled)
		{
			if (IsButtonEnabled(Button_RotationLever, Enabled))
			{
				return;
			}
			base.SetImageEnabled(UpdatePaint, Image_RotationAngle, Enabled);
			SetButtonEnabled(UpdatePaint, Button_RotationLever, Enabled);
			SetValueEnabled(UpdatePaint, Value_RotationAngle, Enabled);
			SetRotationAngle(false, MyPicture.ImageRotationAngle);
			SetValueEnabled(UpdatePaint, Value_RotationLever, Enabled, MyPicture.ImageLeverLength);
		}
		/// <summary>
		/// Keeps two decimals: new decimal(1000, 0, 0, false, 1) is 100.0. For example 12.345
		/// becomes 1234.5, Convert.ToInt32 rounds that half to even giving 1234, and the display
		/// shows 12.34.
		/// </summary>
		private void SetRotationAngle(bool UpdatePaint, double Value)
		{
			int IntValue = System.Convert.ToInt32(Value * 100);
			decimal DecValue = (decimal)IntValue / new decimal(1000, 0, 0, false, 1);
			SetValueObject(UpdatePaint, Value_RotationAngle, DecValue);
		}
		#endregion

		#region アイテム
		/// <summary>
		/// Requires a selected row whose Tag is a WelsaTroItem.
		/// </summary>
		private Size GetSelectImageSize()
		{
			return ((WelsaTroItem)(MyColumn.RowSelectItem.Tag)).ImageSize;
		}
		/// <summary>
		/// Adds one cell for each column: the thumbnail, the name and the size text, for example
		/// "640 x 480". The item is stored as the row's Tag.
		/// </summary>
		private void AddColumnRow(WelsaTroItem PaintItem)
		{
			TDRowItem Row = new TDRowItem(PaintItem);
			Row.AddRowSelectableImage(PaintItem.ThumbnailImage, -1);
			Row.AddRowSelectableText(PaintItem.Name);
			Row.AddRowSelectableText(PaintItem.ImageSize.Width.ToString() + " x " + PaintItem.ImageSize.Height.ToString());
			MyColumn.AddRowItem(Row);
		}
		#endregion

		#region 値変更
		/// <summary>
		/// Truncates to two decimals, because decimal.ToInt32 drops the fraction: 12.349 becomes
		/// 1234.9, then 1234, then 12.34. The trimmed value is written back to the control before
		/// the picture is updated, and UseStep is true only for intermediate step updates.
		/// </summary>
		private void ValueRotationAngle(bool UseStep, TDValueControl Sender, decimal Value)
		{
			int IntValue = decimal.ToInt32(Value * new decimal(1000, 0, 0, false, 1));
			Value = (decimal)IntValue / new decimal(1000, 0, 0, false, 1);
			Sender.Value = Value;
			MyPicture.UpdateImageRotationAngle(UseStep, decimal.ToDouble(Value));
		}
		private void ValueRotationLever(int Value)
		{
			MyPicture.UpdateImageLeverLength(Value);
		}
		/// <summary>
		/// Clamps the tile width to the file width, then lowers the column count until the row
		/// fits. Example: in a 100-wide file, width 30 with count 4 needs 120, so the count drops
		/// to 100 / 30 = 3.
		/// </summary>
		private void ValueImageWidth(TDValueControl Sender, int Value)
		{
			Size size = GetSelectImageSize();
			if (Value > size.Width)
			{
				Value = size.Width;
			}
			Sender.Value = Value;
			int ValueCountX = GetValueInt32(Value_ImageCountX);
			if (Value * ValueCountX > size.Width)
			{
				ValueCountX = size.Width / Value;
			}
			SetValueObject(true, Value_ImageCountX, ValueCountX);
		}
		/// <summary>
		/// Same rule as the width handler, applied to height and the row count.
		/// </summary>
		private void ValueImageHeight(TDValueControl Sender, int Value)
		{
			Size size = GetSelectImageSize();
			if (Value > size.Height)
			{
				Value = size.Height;
			}
			Sender.Value = Value;
			int ValueCountY = GetValueInt32(Value_ImageCountY);
			if (Value * ValueCountY > size.Height)
			{
				ValueCountY = size.Height / Value;
			}
			SetValueObject(true, Value_ImageCountY, ValueCountY);
		}
		/// <summary>
		/// Caps the count so each tile is at least 2 wide, then shrinks the tile width so every
		/// column fits, with a floor of 1. Example: in a 100-wide file, count 3 with width 40 needs
		/// 120, so the width becomes 33; in a 9-wide file, count 5 is cut to 4.
		/// </summary>
		private void ValueImageCountX(TDValueControl Sender, int Value)
		{
			Size size = GetSelectImageSize();
			if (Value * 2 > size.Width)
			{
				Value = size.Width / 2;
			}
			Sender.Value = Value;
			int ValueW = GetValueInt32(Value_ImageWidth);
			if (Value * ValueW > size.Width)
			{
				ValueW = size.Width / Value;
			}
			if (ValueW < 1)
			{
				ValueW = 1;
			}
			SetValueObject(true, Value_ImageWidth, ValueW);
		}
		/// <summary>
		/// Same rule as the column count handler, applied vertically.
		/// </summary>
		private void ValueImageCountY(TDValueControl Sender, int Value)
		{
			Size size = GetSelectImageSize();
			if (Value * 2 > size.Height)
			{
				Value = size.Height / 2;
			}
			Sender.Value = Value;
			int ValueH = GetValueInt32(Value_ImageHeight);
			if (Value * ValueH > size.Height)
			{
				ValueH = size.Height / Value;
			}
			if (ValueH < 1)
			{
				ValueH = 1;
			}
			SetValueObject(true, Value_ImageHeight, ValueH);
		}
		/// <summary>
		/// Value_ChangingEvent has already rejected empty and duplicate names. After the rename,
		/// the list is refreshed and the renamed group is reselected.
		/// </summary>
		private void ValueGroupName(string Name)
		{
			MyProject.RenameImageGroup(Name, MyPicture.ImageGroup);
			MyImageGroup.UpdateGroupName();
			MyImageGroup.SelectGroupItem(MyPicture.ImageGroup);
			MyImageGroup.UpdatePaint(false);
		}
		#endregion

		#region ボタンクリック
		/// <summary>
		/// Closing the dialog without accepting leaves both the button and the picture unchanged.
		/// </summary>
		private void ButtonTransparentColor(TDButtonControl Sender)
		{
			TDColorArgs ColorDialog = new TDColorArgs();
			ColorDialog.Install(true, MyPicture.ImageTransparentColor);
			if (!TDColorWindow.ShowDialog(ColorDialog))
			{
				return;
			}
			Sender.ButtonColor = ColorDialog.Color;
			MyPicture.UpdateImageTransparentColor(ColorDialog.Color);
		}
		private void ButtonRotationLever(TDButtonControl Sender)
		{
			Sender.Selected = !Sender.Selected;
			MyPicture.UpdateImageLeverVisible(Sender.Selected);
		}
		/// <summary>
		/// Cuts the selected file into a grid in row-major order, with the tile at column x and row
		/// y placed at (x*width, y*height). SetImageEnabled enables this button only when a row is
		/// selected and MyPicture has a current group, and this method relies on both.
		/// </summary>
		private void ButtonImageToGroup()
		{
			int ValueW = GetValueInt32(Value_ImageWidth);
			int ValueH = GetValueInt32(Value_ImageHeight);
			int ValueCountX = GetValueInt32(Value_ImageCountX);
			int ValueCountY = GetValueInt32(Value_ImageCountY);
			WelsaTroImageGroup group = MyPicture.ImageGroup;
			WelsaTroItem PaintItem = (WelsaTroItem)MyColumn.RowSelectItem.Tag;
			bool Error = false;
			for (int y = 0, h = 0; y < ValueCountY; y++, h += ValueH)
			{
				for (int x = 0, w = 0; x < ValueCountX; x++, w += ValueW)
				{
					// A group holds at most 100 tiles. The inner break stops the row, and the
					// check after the row sets Error and ends the outer loop.
					if (group.ItemList.Count >= 100)
					{
						break;
					}

					WelsaTroImageItem Item = new WelsaTroImageItem(new Rectangle(w, h, ValueW, ValueH), PaintItem);
					group.ItemList.Add(Item);
					// The source file is decoded from its bytes once, on first use, and shared by
					// all of its tiles.
					if (PaintItem.Image == null)
					{
						PaintItem.Image = TDDrawImage.FromStream(false, new MemoryStream(PaintItem.ByteArray));
					}
					MyImageThread.AddItem(PaintItem.Image, new Size(40, 40), Item.Rect, Item);
				}
				if (group.ItemList.Count >= 100)
				{
					Error = true;
					break;
				}
			}
			// Starts the queued thumbnail work; the results arrive in ImageThread_ResultEvent,
			// while the list and picture are refreshed now with empty thumbnails.
			MyImageThread.RunNext();
			MyImageGroup.UpdateGroup();
			MyImageGroup.UpdatePaint(false);
			MyPicture.UpdateImageGroup(group);
			if (Error)
			{
				TDMessageLineWindow.ShowInformation(Language[21], null);
			}
		}
		/// <summary>
		/// Decodes the file on demand, then hands the whole file to the picture.
		/// </summary>
		private void ButtonImageInsert()
		{
			WelsaTroItem Item = (WelsaTroItem)MyColumn.RowSelectItem.Tag;
			if (Item.Image == null)
			{
				Item.Image = TDDrawImage.FromStream(false, new MemoryStream(Item.ByteArray));
			}
			MyPicture.InsertImagePaintItem(Item);
		}
		/// <summary>
		/// Creates an empty group under the default name Language[20], makes it current and
		/// refreshes the enabled states that depend on it.
		/// </summary>
		private void ButtonGroupInsert()
		{
			WelsaTroImageGroup NewGroup = new WelsaTroImageGroup();
			MyProject.AddImageGroup(Language[20], NewGroup);
			MyImageGroup.InsertGroupItem(NewGroup);
			MyImageGroup.SelectGroupItem(NewGroup);
			MyImageGroup.UpdatePaint(false);
			MyPicture.UpdateImageGroup(NewGroup);
			SetImageEnabled(true);
			SetGroupEnabled(true);
		}
		/// <summary>
		/// Toggles multi-select mode. Any selection is cleared first, and leaving the mode
		/// reselects the picture's current group.
		/// </summary>
		private void ButtonGroupSelect(TDButtonControl Sender)
		{
			Sender.Selected = !Sender.Selected;
			MyImageGroup.ClearSelect();
			MyImageGroup.UseMultiSelect = Sender.Selected;
			if (!MyImageGroup.UseMultiSelect)
			{
				MyImageGroup.SelectGroupItem(MyPicture.ImageGroup);
			}
			MyImageGroup.UpdatePaint(false);
			SetProjectEnabled(true);
			SetGroupEnabled(true);
		}
		/// <summary>
		/// Leaves multi-select mode and clears the current group, so the slicing and group controls
		/// become disabled.
		/// </summary>
		private void ButtonGroupHide()
		{
			MyImageGroup.ClearSelect();
			MyImageGroup.UseMultiSelect = false;
			MyImageGroup.UpdatePaint(false);
			MyPicture.UpdateImageGroup(null);
			SetProjectEnabled(true);
			SetImageEnabled(true);
			SetGroupEnabled(true);
		}
		/// <summary>
		/// The project and the list both look up MyPicture.ImageGroup, so both removals must run
		/// before UpdateImageGroup(null) clears it.
		/// </summary>
		private void ButtonGroupRemove()
		{
			MyProject.RemoveImageGroup(MyPicture.ImageGroup);
			MyImageGroup.ClearSelect();
			MyImageGroup.RemoveGroupItem(MyPicture.ImageGroup);
			MyImageGroup.UpdatePaint(false);
			MyPicture.UpdateImageGroup(null);
			SetImageEnabled(true);
			SetGroupEnabled(true);
			// Frees the decoded image of every listed file with a Reference count of zero; such
			// files are decoded again when next needed.
			foreach (TDRowItem row in MyColumn)
			{
				WelsaTroItem item = (WelsaTroItem)row.Tag;
				if (item.Reference == 0)
				{
					item.Image = null;
				}
			}
		}
		#endregion

		#region コントロールイベント
		/// <summary>
		/// グループがクリックされた時に発生します。
		/// </summary>
		/// <param name="Sender">グループコントロールクラス。</param>
		protected override void Group_ClickEvent(TDGroupControl Sender)
		{
			switch (Sender.Index)
			{
			case Group_Setting: TDHelpReaderWindow.ShowDialog("PicturePaint", "PicturePaint.tdhr", "ImageSetting"); break;
			case Group_Image: TDHelpReaderWindow.ShowDialog("PicturePaint", "PicturePaint.tdhr", "ImageFiles"); break;
			case Group_Item: TDHelpReaderWindow.ShowDialog("PicturePaint", "PicturePaint.tdhr", "ImageGroups"); break;
			}
		}
		/// <summary>
		/// 値コントロールの値が変更された時に発生します。
		/// </summary>
		/// <param name="Sender">値コントロールクラス。</param>
		/// <param name="Value">変更前の値。</param>
		/// <param name="Error">エラーの場合は true を設定してください。</param>
		protected override void Value_ChangingEvent(TDValueControl Sender, object Value, ref bool Error)
		{
			switch (Sender.Index)
			{
			case Value_GroupName:
				{
					string name = (string)Value;
					if (name == null || name == string.Empty)
					{
						Error = true;
						break;
					}
					if (MyProject.ImageGroupDictionary.ContainsKey(name))
					{
						Error = true;
						break;
					}
					break;
				}
			}
		}
		/// <summary>
		/// 値コントロールの値が変更された時に発生します。
		/// </summary>
		/// <param name="Sender">値コントロールクラス。</param>
		/// <param name="Value">変更後の値。</param>
		protected override void Value_ValueEvent(TDValueControl Sender, object Value)
		{
			switch (Sender.Index)
			{
			case Value_RotationAngle: ValueRotationAngle(false, Sender, (decimal)Value); break;
			case Value_RotationLever: ValueRotationLever((int)Value); break;
			case Value_ImageWidth: ValueImageWidth(Sender, (int)Value); break;
			case Value_ImageHeight: ValueImageHeight(Sender, (int)Value); break;
			case Value_ImageCountX: ValueImageCountX(Sender, (int)Value); break;
			case Value_ImageCountY: ValueImageCountY(Sender, (int)Value); break;
			case Value_GroupName: ValueGroupName((string)Value); break;
			}
		}
		/// <summary>
		/// 値コントロールのステップが終了した時やステップ中に発生します。
		/// </summary>
		/// <param name="Ended">ステップコントロール。</param>
		/// <param name="Sender">値コントロールクラス。</param>
		/// <param name="Value">値。</param>
		protected override void Value_StepEvent(bool Ended, TDValueControl Sender, object Value)
		{
			if (Ended)
			{
				Value_ValueEvent(Sender, Value);
			}
			else
			{
				switch (Sender.Index)
				{
				case Value_RotationAngle: ValueRotationAngle(true, Sender, (decimal)Value); break;
				case Value_RotationLever: ValueRotationLever((int)Value); break;
				case Value_ImageWidth: ValueImageWidth(Sender, (int)Value); break;
				case Value_ImageHeight: ValueImageHeight(Sender, (int)Value); break;
				case Value_ImageCountX: ValueImageCountX(Sender, (int)Value); break;
				case Value_ImageCountY: ValueImageCountY(Sender, (int)Value); break;
				}
			}
		}
		/// <summary>
		/// ボタンコントロールがクリックされた時に発生します。
		/// </summary>
		/// <param name="Sender">ボタンコントロールクラス。</param>
		protected override void Button_ClickEvent(TDButtonControl Sender)
		{
			switch (Sender.Index)
			{
			case Button_TransparentColor: ButtonTransparentColor(Sender); break;
			case Button_RotationLever: ButtonRotationLever(Sender); break;
			case Button_ImageToGroup: ButtonImageToGroup(); break;
			case Button_ImageInsert: ButtonImageInsert(); break;
			case Button_GroupInsert: ButtonGroupInsert(); break;
			case Button_GroupSelect: ButtonGroupSelect(Sender); break;
			case Button_GroupHide: ButtonGroupHide(); break;
			case Button_GroupRemove: ButtonGroupRemove(); break;
			}
		}
		/// <summary>
		/// Reacts only to the release (Down is false), then re-evaluates the slicing controls for
		/// the new selection.
		/// </summary>
		private void Column_SelectEvent(TDColumnControl Control, bool Down, MouseButtons Button, int RowIndex, TDRowItem RowItem, int SubIndex, TDRowSubItem SubItem)
		{
			if (Down)
			{
				return;
			}
			SetImageEnabled(true);
		}
		/// <summary>
		/// Sets UserSort to true for every sort request.
		/// </summary>
		private void Column_SortEvent(TDColumnControl Control, ref bool UserSort, int ColumnIndex, List<TDRowItem> RowList)
		{
			UserSort = true;
		}
		/// <summary>
		/// A null Item means a group was clicked, which makes it the picture's current group;
		/// otherwise the clicked tile is inserted into the picture.
		/// </summary>
		private void ImageGroup_SelectEvent(WelsaTroImageGroup Group, WelsaTroImageItem Item)
		{
			if (Item == null)
			{
				MyPicture.UpdateImageGroup(Group);
				SetImageEnabled(true);
				SetGroupEnabled(true);
			}
			else
			{
				MyPicture.InsertImageItem(Item);
			}
		}
		/// <summary>
		/// Each removed tile releases one Reference on its source file. A file that drops to zero
		/// loses its decoded image, the picture is refreshed if the group is current, and the
		/// project is marked for saving.
		/// </summary>
		private void ImageGroup_RemoveEvent(WelsaTroImageGroup Group, List<WelsaTroImageItem> SelectList)
		{
			foreach (WelsaTroImageItem item in SelectList)
			{
				item.Item.Reference--;
			}
			foreach (TDRowItem row in MyColumn)
			{
				WelsaTroItem item = (WelsaTroItem)row.Tag;
				if (item.Reference == 0)
				{
					item.Image = null;
				}
			}
			if (Group == MyPicture.ImageGroup)
			{
				MyPicture.UpdateImageGroup(Group);
			}
			MyProject.MustSave = true;
		}
		/// <summary>
		/// Returns at once when MyImageThread is null.
		/// </summary>
		private void ImageThread_ResultEvent(TDThread Sender, object Object)
		{
			if (MyImageThread == null)
			{
				return;
			}
			WelsaTroImage Image = (WelsaTroImage)Object;
			// A Remove result only advances the queue, and the picture is redrawn once RunNext
			// reports no further work.
			if (Image.Remove)
			{
				if (MyImageThread.RunNext())
				{
					return;
				}
				MyPicture.DrawControl();
			}
			else
			{
				WelsaTroImageItem Item = (WelsaTroImageItem)Image.Item;
				Item.Image = Image.Image;
				Item.Mode = Image.Mode;
				// The tile records its source ImageID so that Show can detect thumbnails made from
				// an older version of the file.
				Item.ImageID = Item.Item.ImageID;
				// The group list is redrawn after every thumbnail, but the picture is redrawn only
				// when the queue is finished.
				if (!MyImageThread.RunNext())
				{
					MyPicture.DrawControl();
				}
				MyImageGroup.DrawControl();
			}
		}
		#endregion

		#region パブリック
		/// <summary>
		/// WelsaTroProject クラスをインストールします。
		/// </summary>
		/// <param name="Project">WelsaTroProject クラス。</param>
		public void InstallProject(WelsaTroProject Project)
		{
			// With a null project, the file list is disabled and emptied only if it was enabled,
			// so repeated calls do no redundant clearing. Afterwards every control state is
			// refreshed without painting and rotation is disabled.
			MyProject = Project;
			if (Project == null)
			{
				MyImageGroup.Install(null);
				if (MyColumn.Enabled)
				{
					MyColumn.Enabled = false;
					MyColumn.ClearRowList();
					MyColumn.UpdateList();
				}
			}
			else
			{
				MyColumn.Enabled = true;
				MyImageGroup.Install(Project.ImageGroupDictionary);
			}
			SetProjectEnabled(false);
			SetImageEnabled(false);
			SetGroupEnabled(false);
			SetRotationEnabled(false, false);
		}
		/// <summary>
		/// WelsaTroItem クラスをインストールします。
		/// </summary>
		/// <param name="Item">WelsaTroItem クラス。</param>
		public void InstallItem(WelsaTroItem Item)
		{
			// Null empties the file list and the group selection and disables the dependent
			// controls.
			if (Item == null)
			{
				MyColumn.ClearRowList();
				MyColumn.UpdateList();
				MyImageGroup.SelectGroupItem(null);
				SetImageEnabled(false);
				SetGroupEnabled(false);
				SetRotationEnabled(false, false);
			}
			else
			{
				if (MyProject != null)
				{
					MyColumn.ClearRowList();
					// Lists every image-type file in the project except the given item, then
					// selects that item's group.
					foreach (WelsaTroItem item in MyProject.ItemDictionary.Values)
					{
						if (item != Item && item.FileType == WelsaTroItem.File_Image)
						{
							AddColumnRow(item);
						}
					}
					MyColumn.ColumnAutoSize();
					MyColumn.UpdateAutoSize();
					MyColumn.UpdateList();
					MyImageGroup.SelectGroupItem(Item.ImageGroup);
				}
				SetImageEnabled(false);
				SetGroupEnabled(false);
				SetRotationEnabled(false, false);
				// The transparent colour can be picked only when image overlay is off.
				SetButtonEnabled(false, Button_TransparentColor, !MyPicture.UseImageOver);
				SetButtonColor(false, Button_TransparentColor, MyPicture.ImageTransparentColor);
				SetButtonSelected(false, Button_RotationLever, MyPicture.ShowImageRotationLever);
			}
		}
		/// <summary>
		/// WelsaTroImageItem クラスをグループに追加します。
		/// </summary>
		/// <param name="Item">WelsaTroImageItem クラス。</param>
		public void AddImageItem(WelsaTroImageItem Item)
		{
			// Queues a thumbnail for a tile added elsewhere and starts the worker.
			MyImageThread.AddItem(Item.Item.Image, new Size(40, 40), Item.Rect, Item);
			MyImageThread.RunNext();
			MyImageGroup.UpdateGroup();
			MyImageGroup.UpdatePaint(false);
		}
		/// <summary>
		/// ツール選択インデックスを設定します。
		/// </summary>
		/// <param name="ToolIndex">ツール選択インデックス。</param>
		public void UpdateToolIndex(int ToolIndex)
		{
			// Rotation controls are enabled only when ToolIndex is 3 and the preview is shown.
			SetRotationEnabled(true, (ToolIndex == 3) ? MyPicture.ShowPreview : false);
		}
		/// <summary>
		/// プレビュー設定が変更されたときに呼んで下さい。
		/// </summary>
		public void UpdatePreview()
		{
			// Applies the same rules as UpdateImageOver and UpdateToolIndex, and with the preview
			// hidden the colour and rotation controls are disabled.
			if (MyPicture.ShowPreview)
			{
				SetButtonEnabled(true, Button_TransparentColor, !MyPicture.UseImageOver);
				if (MyPicture.ImageToolIndex == 3)
				{
					SetRotationEnabled(true, true);
				}
				else
				{
					SetRotationEnabled(true, false);
				}
			}
			else
			{
				SetButtonEnabled(true, Button_TransparentColor, false);
				SetRotationEnabled(true, false);
			}
		}
		/// <summary>
		/// 回転角度が変更されたときに呼んで下さい。
		/// </summary>
		/// <param name="Value"></param>
		public void UpdateRotationAngle(double Value)
		{
			SetRotationAngle(true, Value);
		}
		/// <summary>
		/// 透過背景が変更されたときに呼んで下さい。
		/// </summary>
		public void UpdateImageGroup()
		{
			if (MyProject == null)
			{
				return;
			}
			WelsaTroItem PaintItem = MyPicture.PaintItem;
			foreach (WelsaTroImageGroup group in MyProject.ImageGroupDictionary.Values)
			{
				foreach (WelsaTroImageItem item in group.ItemList)
				{
					if (item.Item == PaintItem)
					{
						int width = item.Item.Image.Width;
						int height = item.Item.Image.Height;
						Rectangle rect = item.Rect;
						// Example: a 100x80 image and the rectangle (90,70,20,20) give
						// (90,70,10,10). A tile whose origin now lies outside the image loses its
						// thumbnail.
						if (rect.X < width && rect.Y < height)
						{
							if (rect.Right > width)
							{
								rect.Width = width - rect.X;
							}
							if (rect.Bottom > height)
							{
								rect.Height = height - rect.Y;
							}
							MyImageThread.AddItem(item.Item.Image, new Size(40, 40), rect, item);
						}
						else
						{
							item.Image = null;
						}
					}
				}
			}
			MyImageThread.RunNext();
			MyImageGroup.UpdatePaint(false);
		}
		/// <summary>
		/// オーバレイ描画の設定が変更された時に呼んでください。
		/// </summary>
		public void UpdateImageOver()
		{
			SetButtonEnabled(true, Button_TransparentColor, !MyPicture.UseImageOver);
		}
		/// <summary>
		/// コントロールを表示します。
		/// </summary>
		public void Show()
		{
			if (MyProject == null)
			{
				return;
			}
			foreach (TDRowItem row in MyColumn)
			{
				if (row.ItemList[0].Image == null)
				{
					WelsaTroItem Item = (WelsaTroItem)row.Tag;
					if (Item.ThumbnailImage != null)
					{
						row.ItemList[0].Image = Item.ThumbnailImage;
					}
				}
			}
			foreach (WelsaTroImageGroup group in MyProject.ImageGroupDictionary.Values)
			{
				foreach (WelsaTroImageItem item in group.ItemList)
				{
					if (item.ImageID != item.Item.ImageID)
					{
						item.Image = null;
					}
					if (item.Image == null && item.Item.Image != null)
					{
						int width = item.Item.Image.Width;
						int height = item.Item.Image.Height;
						Rectangle rect = item.Rect;
						if (rect.X < width && rect.Y < height)
						{
							if (rect.Right > width)
							{
								rect.Width = width - rect.X;
							}
							if (rect.Bottom > height)
							{
								rect.Height = height - rect.Y;
							}
							MyImageThread.AddItem(item.Item.Image, new Size(40, 40), rect, item);
						}
					}
				}
			}
			MyImageThread.RunNext();
		}
		/// <summary>
		/// コントロールを隠します。
		/// </summary>
		public void Hide()
		{
			if (MyImageGroup.UseMultiSelect)
			{
				MyImageGroup.ClearMultiSelect();
				MyImageGroup.UseMultiSelect = false;
				MyImageGroup.SelectGroupItem(MyPicture.ImageGroup);
				SetProjectEnabled(false);
				SetGroupEnabled(false);
			}
			SetButtonEnabled(false, Button_TransparentColor, false);
			SetRotationEnabled(false, false);
			MyImageThread.Clear();
		}
		/// <summary>
		/// コントロールを閉じます。
		/// </summary>
		public void Close()
		{
			MyImageThread.Clear();
			MyImageThread.CloseWait();
		}
		#endregion
	}
}
