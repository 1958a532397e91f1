/*
 * SetItemClear drops the references the control holds for the current item and stops the animation
 * timer. SetItemEmpty returns the view to a blank white state with no paint image and redoes the
 * layout.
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
		private void SetItemClear()
		{
			MyTextFont = null;
			MyTextColor = 0xFF000000;

			MyImageList = null;

			MyPaintColorFieldArray = null;
			MyPaintColorImage = null;

			MyAnimationProjectImage = null;
			MyAnimationMain = null;
			MyAnimationSelectList.Clear();
			MyAnimationMoveList.Clear();
			MyAnimationTimeArray = null;
			MyAnimationTimer.Enabled = false;
		}

		private void SetItemEmpty()
		{
			BackColor = 0xFFFFFFFF;

			ShowSettingToolSelect = false;
			// SetItemPaint shows setting field 3 again when an item loads.
			MySettingFieldArray[3].Visible = false;

			MyImageColor = 0xFFFFFFFF;

			MyPaintImage = null;
			MyPaintSurface.SetClip(null);
			MyPaintImageRect = new Rectangle();

			OnResize();
		}
	}
}
