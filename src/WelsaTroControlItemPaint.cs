/*
 * Copies a WelsaTroItem's paint, image, text and rotation settings into the control, then loads
 * its image. The image, image rect and image list are set before OnResize, so the new layout uses
 * this item. The old tool field is deselected before SetPaintToolSelect picks the item's tool, and
 * scroll is restored last, after the resize.
 */
using System.Windows.Forms;
using System.Drawing;
using TDDrawUser;
using TDDraw;
using TDMedia;
using TDMediaPlayer;


namespace WelsaTro
{
	partial class WelsaTroControl : TDDrawControl
	{
		private void SetItemPaint(WelsaTroItem Item)
		{
			MyPaintColor = Item.PaintColor;
			MyPaintAlpha = Item.PaintAlpha;
			UsePaintAlpha = Item.UsePaintAlpha;
			UsePaintEllipse = Item.UsePaintEllipse;
			UsePaintMultiColor = Item.UsePaintMultiColor;
			UsePaintOver = Item.UsePaintOver;
			UsePaintPreview = Item.UsePaintPreview;
			UsePaintMultiColorRotation = Item.UsePaintMultiColorRotation;
			UseImageOver = Item.UseImageOver;
			UseImageSize = Item.UseImageSize;
			UseImageAspectRatio = Item.UseImageAspectRatio;
			UseTextOver = Item.UseTextOver;

			MyShowPaintRotationLever = Item.ShowPaintRotationLever;
			MyPaintLineSize = Item.PaintLineSize;
			MyPaintRoundSize = Item.PaintRoundSize;
			MyPaintRotationLeverLength = Item.PaintRotationLeverLength;

			MyPaintRotationAngle = Item.PaintRotationAngle;

			MyPaintAlphaArray = Item.MultiAlphaItem.AlphaArray;
			MyPaintColorArray = Item.MultiColorItem.ColorArray;

			BackColor = Item.BackColor;

			MyImageColor = Item.ImageColor;
			MyShowImageRotationLever = Item.ShowImageRotationLever;

			MyImageTransparentColor = Item.ImageTransparentColor;
			MyImageRotationLeverLength = Item.ImageRotationLeverLength;

			MyImageRotationAngle = Item.ImageRotationAngle;

			MyShowTextRotationLever = Item.ShowTextRotationLever;

			MyTextFont = Item.TextFont;
			MyTextColor = Item.TextColor;

			MyTextRotationLeverLength = Item.TextRotationLeverLength;
			MyTextRotationAngle = Item.TextRotationAngle;

			ShowSettingToolSelect = true;
			MySettingFieldArray[3].Visible = true;

			MyPaintImageRect = Item.ImageRect;

			// With no image group there is no image list, and ResizeImageList then clears the list
			// fields.
			if (Item.ImageGroup == null)
			{
				MyImageList = null;
			}
			else
			{
				MyImageList = Item.ImageGroup.ItemList;
			}

			MyPaintImage = Item.Image;
			// Clips the paint surface to the item's rectangle inside its image, so drawing lands
			// only in that area.
			MyPaintSurface.SetClip(Item.Image, Item.ImageRect.X, Item.ImageRect.Y, Item.ImageRect.Width, Item.ImageRect.Height);

			OnResize();

			// MyPaintToolIndex still points at the previous tool here, so its field is unselected
			// before the new one is chosen.
			MyPaintFieldArray[MyPaintToolIndex].Select = false;
			SetPaintToolSelect(Item.ToolIndex);

			MyScroll.PosX = Item.ScrollX;
			MyScroll.PosY = Item.ScrollY;
		}
	}
}
