/*
 * Shows a tooltip over a field: its display-relative position is converted to screen coordinates,
 * and the text comes from the language table unless LanguageIndex is -1.
 */
using System.Windows.Forms;
using System.Drawing;
using TDDrawUser;
using TDDraw;


namespace WelsaTro
{
	public partial class WelsaTroControl : TDDrawControl
	{
		private void ShowFieldToolTip(string Text, int FieldIndex, int LanguageIndex)
		{
			TDField Field = MyFieldArray[FieldIndex];

			MyTipItem.ScreenPoint = MyDevice.PointToScreen(MyDisplayRect.X + Field.PosX, MyDisplayRect.Y + Field.PosY);
			MyTipItem.ScreenSize = Field.Size;

			if (LanguageIndex == -1)
			{
				MyTipItem.Text = Text;
			}
			else
			{
				MyTipItem.Text = MyLanguage[LanguageIndex];
			}
			TDTipWindow.ShowTip(MyTipItem, 1000);
		}
	}
}
