/*
 * Handles mouse input for the image tool and part of the text tool of a drawing control.
 * MouseDownImage and MouseUpImage dispatch on MyHoverIndex: a press records a drag anchor in image
 * coordinates or opens a numeric editor, and a release pastes, copies, applies, removes or groups
 * image content. The selection (MySelectRect, MyShowSelect) and the floating preview
 * (MyPreviewImageRect, MyPreviewImage, MyShowPreview) are shared state, and most handlers branch
 * on which one is showing. The object array that MouseUpImageCopy stores under "TDImageObject" is
 * read back by index in MouseUpImageClipboardImageObject. The text-tool methods hit-test the
 * pointer, update the cursor and tooltip, and turn a drag into a rotation angle.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.IO;
using TDMedia;
using TDDrawUser;
using TDDraw;

namespace WelsaTro{
    public partial class WelsaTroControl:TDDrawControl{

		//----------------------//
		// 画像ツール イベント //
		//--------------------//

		//**********************//
		// ダウン イメージ全体 //
		//********************//
		private void MouseDownImage(){

			// MyHoverIndex comes from the hover hit-test. Cases 0, 1 and 4 to 7 return without
			// repainting. Cases 8 to 17 store an anchor in MyMouseDownLocation and then fall
			// through to the repaint at the end.
			switch(MyHoverIndex){

			//何も選択されていない場合
			case 0:
				return;

			//範囲のドラッグ
			case 1:
				MouseDownImageField();
				return;

			//範囲位置Xの増減
			case 4:
				// While a selection is shown, the value editor edits the selection rectangle;
				// otherwise it edits the preview. Each call passes field 0's on-screen X, the
				// field index, the current value and the allowed range, which for a position is
				// the whole int range.
				if(MyShowSelect){
					OpenInfoValue(
						MyFieldArray[0].PosX,0,
						MySelectRect.X,int.MinValue,int.MaxValue);
				}
				else{
					OpenInfoValue(
						MyFieldArray[0].PosX,0,
						MyPreviewImageRect.X,int.MinValue,int.MaxValue);
				}
				return;

			//範囲位置Yの増減
			case 5:
				if(MyShowSelect){
					OpenInfoValue(
						MyFieldArray[1].PosX,1,
						MySelectRect.Y,int.MinValue,int.MaxValue);
				}
				else{
					OpenInfoValue(
						MyFieldArray[1].PosX,1,
						MyPreviewImageRect.Y,int.MinValue,int.MaxValue);
				}
				return;

			//範囲サイズ横の増減
			case 6:
				// Width and height editors are limited to 1..16000, so a size can never be set to
				// zero or below through them.
				if(MyShowSelect){
					OpenInfoValue(
						MyFieldArray[2].PosX,2,
						MySelectRect.Width,1,16000);
				}
				else{
					OpenInfoValue(
						MyFieldArray[2].PosX,2,
						MyPreviewImageRect.Width,1,16000);
				}
				return;

			//範囲サイズ縦の増減
			case 7:
				if(MyShowSelect){
					OpenInfoValue(
						MyFieldArray[3].PosX,3,
						MySelectRect.Height,1,16000);
				}
				else{
					OpenInfoValue(
						MyFieldArray[3].PosX,3,
						MyPreviewImageRect.Height,1,16000);
				}
				return;

			//画像を回転
			case 8:
				// This is screen-space arithmetic, not a zoom conversion. It is the pointer offset
				// from the centre of field 4, plus scroll. Example: pointer X 300, field PosX 280,
				// scroll 0, MyRotationLeverSize.Width 20 gives 300-280+0-10 = 10. The preview
				// rectangle is saved even when a selection is shown.
				MyMouseDownLocation.X = MyMouseLocation.X -
					MyFieldArray[4].PosX + MyScroll.PosX -
					MyRotationLeverSize.Width/2;
				MyMouseDownLocation.Y = MyMouseLocation.Y -
					MyFieldArray[4].PosY + MyScroll.PosY -
					MyRotationLeverSize.Height/2;
				MyMouseDownImageRect = MyPreviewImageRect;
				break;

			//画像を自由変形
			case 9:
				if(MyShowSelect){
					// Screen X becomes image X as (pointer - image origin + scroll) / zoom, using
					// integer division, and the rectangle's left edge is then subtracted. Example:
					// pointer 250, origin 50, scroll 0, zoom 2, rect X 40 gives 200/2 - 40 = 60.
					// Unlike cases 10 and 11, this case does not save MyMouseDownImageRect.
					MyMouseDownLocation.X =
						(MyMouseLocation.X - MyPaintImageLocation.X +
						MyScroll.PosX)/MyZoomSize - MySelectRect.X;
					MyMouseDownLocation.Y =
						(MyMouseLocation.Y - MyPaintImageLocation.Y +
						MyScroll.PosY)/MyZoomSize - MySelectRect.Y;
				}
				else{
					MyMouseDownLocation.X =
						(MyMouseLocation.X - MyPaintImageLocation.X +
						MyScroll.PosX)/MyZoomSize -
						MyPreviewImageRect.X;
					MyMouseDownLocation.Y =
						(MyMouseLocation.Y - MyPaintImageLocation.Y +
						MyScroll.PosY)/MyZoomSize -
						MyPreviewImageRect.Y;
				}
				break;

			//画像をX移動
			case 10:
				if(MyShowSelect){
					// Only the X anchor is taken here, so the Y value left from an earlier press
					// stays as it was. The rectangle is saved so the drag can be measured from
					// where it started.
					MyMouseDownLocation.X =
						(MyMouseLocation.X - MyPaintImageLocation.X +
						MyScroll.PosX)/MyZoomSize - MySelectRect.X;
					MyMouseDownImageRect = MySelectRect;
				}
				else{
					MyMouseDownLocation.X =
						(MyMouseLocation.X - MyPaintImageLocation.X +
						MyScroll.PosX)/MyZoomSize -
						MyPreviewImageRect.X;
					MyMouseDownImageRect = MyPreviewImageRect;
				}
				break;

			//画像をY移動
			case 11:
				if(MyShowSelect){
					MyMouseDownLocation.Y =
						(MyMouseLocation.Y - MyPaintImageLocation.Y +
						MyScroll.PosY)/MyZoomSize - MySelectRect.Y;
					MyMouseDownImageRect = MySelectRect;
				}
				else{
					MyMouseDownLocation.Y =
						(MyMouseLocation.Y - MyPaintImageLocation.Y +
						MyScroll.PosY)/MyZoomSize -
						MyPreviewImageRect.Y;
					MyMouseDownImageRect = MyPreviewImageRect;
				}
				break;

			//画像X方向へ拡縮
			case 12:
				if(MyShowSelect){
					// For horizontal scaling the anchor is the image-space pointer minus the
					// current width, not minus the left edge. Example: image X 140 and width 100
					// give an anchor of 40. No rectangle is saved in this case.
					MyMouseDownLocation.X =
						(MyMouseLocation.X - MyPaintImageLocation.X +
						MyScroll.PosX)/MyZoomSize - MySelectRect.Width;
				}
				else{
					MyMouseDownLocation.X =
						(MyMouseLocation.X - MyPaintImageLocation.X +
						MyScroll.PosX)/MyZoomSize -
						MyPreviewImageRect.Width;
				}
				break;

			//画像Y方向へ拡縮
			case 13:
				if(MyShowSelect){
					MyMouseDownLocation.Y =
						(MyMouseLocation.Y - MyPaintImageLocation.Y +
						MyScroll.PosY)/MyZoomSize - MySelectRect.Height;
				}
				else{
					MyMouseDownLocation.Y =
						(MyMouseLocation.Y - MyPaintImageLocation.Y +
						MyScroll.PosY)/MyZoomSize -
						MyPreviewImageRect.Height;
				}
				break;

			//画像右斜め下へ拡縮
			case 14:
				// Corner cases 14 to 17 mix two anchor forms per axis. Case 14 measures both axes
				// from the position. Case 15 uses position for X and height for Y. Case 16 uses
				// width for X and position for Y. Case 17 uses width and height and saves no
				// rectangle.
				if(MyShowSelect){
					MyMouseDownLocation.X =
						(MyMouseLocation.X - MyPaintImageLocation.X +
						MyScroll.PosX)/MyZoomSize - MySelectRect.X;
					MyMouseDownLocation.Y =
						(MyMouseLocation.Y - MyPaintImageLocation.Y +
						MyScroll.PosY)/MyZoomSize - MySelectRect.Y;
					MyMouseDownImageRect = MySelectRect;
				}
				else{
					MyMouseDownLocation.X =
						(MyMouseLocation.X - MyPaintImageLocation.X +
						MyScroll.PosX)/MyZoomSize -
						MyPreviewImageRect.X;
					MyMouseDownLocation.Y =
						(MyMouseLocation.Y - MyPaintImageLocation.Y +
						MyScroll.PosY)/MyZoomSize -
						MyPreviewImageRect.Y;
					MyMouseDownImageRect = MyPreviewImageRect;
				}
				break;

			//画像右斜め上へ拡縮
			case 15:
				if(MyShowSelect){
					MyMouseDownLocation.X =
						(MyMouseLocation.X - MyPaintImageLocation.X +
						MyScroll.PosX)/MyZoomSize - MySelectRect.X;
					MyMouseDownLocation.Y =
						(MyMouseLocation.Y - MyPaintImageLocation.Y +
						MyScroll.PosY)/MyZoomSize -
						MySelectRect.Height;
					MyMouseDownImageRect = MySelectRect;
				}
				else{
					MyMouseDownLocation.X =
						(MyMouseLocation.X - MyPaintImageLocation.X +
						MyScroll.PosX)/MyZoomSize -
						MyPreviewImageRect.X;
					MyMouseDownLocation.Y =
						(MyMouseLocation.Y - MyPaintImageLocation.Y +
						MyScroll.PosY)/MyZoomSize -
						MyPreviewImageRect.Height;
					MyMouseDownImageRect = MyPreviewImageRect;
				}
				break;

			//画像左斜め下へ拡縮
			case 16:
				if(MyShowSelect){
					MyMouseDownLocation.X =
						(MyMouseLocation.X - MyPaintImageLocation.X +
						MyScroll.PosX)/MyZoomSize -
						MySelectRect.Width;
					MyMouseDownLocation.Y =
						(MyMouseLocation.Y - MyPaintImageLocation.Y +
						MyScroll.PosY)/MyZoomSize - MySelectRect.Y;
					MyMouseDownImageRect = MySelectRect;
				}
				else{
					MyMouseDownLocation.X =
						(MyMouseLocation.X - MyPaintImageLocation.X +
						MyScroll.PosX)/MyZoomSize -
						MyPreviewImageRect.Width;
					MyMouseDownLocation.Y =
						(MyMouseLocation.Y - MyPaintImageLocation.Y +
						MyScroll.PosY)/MyZoomSize -
						MyPreviewImageRect.Y;
					MyMouseDownImageRect = MyPreviewImageRect;
				}
				break;

			//画像左斜め上へ拡縮
			case 17:
				if(MyShowSelect){
					MyMouseDownLocation.X =
						(MyMouseLocation.X - MyPaintImageLocation.X +
						MyScroll.PosX)/MyZoomSize -
						MySelectRect.Width;
					MyMouseDownLocation.Y =
						(MyMouseLocation.Y - MyPaintImageLocation.Y +
						MyScroll.PosY)/MyZoomSize -
						MySelectRect.Height;
				}
				else{
					MyMouseDownLocation.X =
						(MyMouseLocation.X - MyPaintImageLocation.X +
						MyScroll.PosX)/MyZoomSize -
						MyPreviewImageRect.Width;
					MyMouseDownLocation.Y =
						(MyMouseLocation.Y - MyPaintImageLocation.Y +
						MyScroll.PosY)/MyZoomSize -
						MyPreviewImageRect.Height;
				}
				break;

			//画像全体の横をドラッグ
			case 2:
				// Indexes 2 and 3 do nothing on press; they only cause the repaint below.
				break;

			//画像全体の縦をドラッグ
			case 3:
				break;

			//ツール
			default:
				// Indexes 18 to 20 map to tool numbers 1 to 3. For example, 19 selects tool 2.
				if(MyHoverIndex >= 18 && MyHoverIndex <= 20){
					SetImageToolSelect(MyHoverIndex - 18 + 1);
				}
				break;
			}

			// Reached only by cases that use break: 2, 3, 8 to 17 and the default case.
			UpdatePaint(false);
		}

		//**********************//
		// クリップボードの処理 //
		//********************//
		//画像オブジェクト書き込みペンテキスト
		private bool MouseUpImageClipboardPaintObject(){

			//Clipboard情報の作成
			try{
				// A missing format, a wrong type or an array shorter than eight entries throws
				// here. The empty catch swallows it, and the code goes on to the PNG check.
				object[] PaintInfo = (object[])
					System.Windows.Forms.Clipboard.GetData(
					"TDPaintObject");

				//Disposeされている場合は読込まない
				bool Disposed = (bool)PaintInfo[7];
				// Element 7 flags a disposed paint object. The method shows message 33 and returns
				// true, so the caller does not also show its failure message.
				if(Disposed){
					TDMessageLineWindow.ShowInformation(MyLanguage[33],null);
					return true;
				}
			}
			catch (Exception){}

			//画像データがある場合
			if(System.Windows.Forms.Clipboard.ContainsData(
				"TDImagePNG")){

				// A PNG stored alongside is pasted as a plain image. Without one the method
				// returns false, and the caller shows message 20.
				return MouseUpImageClipboardImagePNG();
			}

			return false;
		}
		//画像オブジェクト
		private bool MouseUpImageClipboardImageObject(){

			//バージョン情報を確認
			if(GetClipboardVersion() == false){
				return false;
			}

			//初期化
			ResetImagePaintItem();
			// State is cleared before the read, so any later failure still leaves the tool reset.
			RemoveClipboard();

			//クリップボード情報の作成
			try{
				object[] PaintInfo = (object[])
					System.Windows.Forms.Clipboard.GetData(
					"TDImageObject");

				// The indexes 0 to 5 match the array MouseUpImageCopy writes in preview state: PNG
				// bytes, preview size, rotation shown, overlay, aspect ratio and angle.
				byte[]			buffer = (byte[])PaintInfo[0];
				Size			Size = (Size)PaintInfo[1];
				bool			Show = (bool)PaintInfo[2];
				bool			UseOver = (bool)PaintInfo[3];
				bool			UseAspectRatio = (bool)PaintInfo[4];
				double			RotationAngle = (double)PaintInfo[5];

				//画像を取得
				TDDrawImage Image = TDDrawImage.FromStream(
					new MemoryStream(buffer,false));
				if(Image == null || Image.HasMemory == false){
					return false;
				}

				//画像キャッシュ
				UseImageOver = UseOver;
				UseImageAspectRatio = UseAspectRatio;
				MyImageRotationAngle = RotationAngle;
				MyImageClipboard = Image;
				MyImage = Image;
				MyPreviewImageRect.Location = GetStartLocation();
				// The saved preview size is used, not the decoded image's pixel size, so a scaled
				// object pastes at its scaled size.
				MyPreviewImageRect.Size = Size;
				// The old tool field is deselected before MyImageToolIndex changes, so exactly one
				// field stays selected. The new index is 3 when rotation was shown and 2
				// otherwise.
				MyImageFieldArray[MyImageToolIndex].Select = false;

				//オブジェクトの設定
				MyShowImageRotation = Show;
				MyImageRotationRect.X = 0;
				MyImageRotationRect.Y = 0;
				MyImageToolIndex = (Show)? 3 : 2;
				MyImageFieldArray[MyImageToolIndex].Select = true;
				SetImageToolVisible(true);

				//プレビュー
				MyShowPreview = true;
				MyShowInfoRect = true;

				//確定
				ResizeImagePreview();
				UpdateImagePreview(false);
				SetInfoRect(MyPreviewImageRect);
				MakeImageFieldSizeRect();
				SetImagePreviewButton();

				//更新
				if(UpdateEvent != null){
					// Two notifications go out here because the tool index changes as well as the
					// preview.
					UpdateEvent(WelsaTroUpdate.ImageToolIndex);
					UpdateEvent(WelsaTroUpdate.ImagePreview);
				}
				return true;
			}
			catch (Exception){}

			return false;
		}
		//画像オブジェクト書き込みテキスト
		private bool MouseUpImageClipboardTextObject(){

			//画像データがある場合
			if(System.Windows.Forms.Clipboard.ContainsData(
				"TDImagePNG")){

				return MouseUpImageClipboardImagePNG();
			}
			return false;
		}
		//画像
		private bool MouseUpImageClipboardImage(){

			//初期化
			ResetImagePaintItem();
			RemoveClipboard();

			//画像情報の作成
			try{
				// GetImage returns null when the clipboard holds no image, which counts as failure
				// here.
				Bitmap Image = (Bitmap)System.Windows.Forms.Clipboard.GetImage();
				if(Image == null){
					return false;
				}

				//画像を取得
				TDDrawImage ImageClip = new TDDrawImage(Image,true);
				if(ImageClip == null || ImageClip.HasMemory == false){
					return false;
				}
				// The source bitmap is disposed only after the wrapped image reports memory.
				Image.Dispose();

				//画像キャッシュ
				MyImageClipboard = ImageClip;
				MyImage = ImageClip;

				//画像の位置と縮尺
				int Zoom = MyZoomSize;
				int ButtonWidth = MyClipboardButtonSize.Width +
					MyFieldPadding.Horizontal;
				int ButtonHeight = MyClipboardButtonSize.Height +
					MyFieldPadding.Vertical;

				Size Size = ImageClip.Size;
				if(MyUseImageSize){
					int SizeWidth = (MyWidth - ButtonWidth*2) / Zoom;
					int SizeHeight = (MyHeight - ButtonHeight*2) / Zoom;
					int MinSize = 100 / Zoom;
					if(SizeWidth < MinSize){
						SizeWidth = MinSize;
					}
					if(SizeHeight < MinSize){
						SizeHeight = MinSize;
					}
					Size = GetImageSize(
						ImageClip.Width,ImageClip.Height,
						SizeWidth,SizeHeight);
				}
				MyPreviewImageRect.Location = GetStartLocation();
				MyPreviewImageRect.Size = Size;

				//プレビュー用のイメージ
				MyPreviewImage = new TDDrawImage(
					Size.Width,Size.Height,false);
				MyPreviewSurface.SetClip(MyPreviewImage);

				//初期設定
				SetImageToolSelect(2);
				SetImageToolVisible(true);
				MyShowPreview = true;
				MyShowInfoRect = true;

				//確定
				UpdateImagePreview(false);
				SetInfoRect(MyPreviewImageRect);
				MakeImageFieldSizeRect();
				SetImagePreviewButton();

				//更新
				if(UpdateEvent != null){
					UpdateEvent(WelsaTroUpdate.ImagePreview);
				}
				return true;
			}
			catch (Exception){}
			return false;
		}
		//画像PNG
		private bool MouseUpImageClipboardImagePNG(){

			//初期化
			ResetImagePaintItem();
			RemoveClipboard();

			//画像情報の作成
			try{
				// Reads the raw PNG bytes stored under the "TDImagePNG" format. Apart from this
				// source it follows the same steps as the bitmap paste.
				byte[] ClipboardData = (byte[])
					System.Windows.Forms.Clipboard.GetData(
					"TDImagePNG");
				if(ClipboardData == null){
					return false;
				}

				//クリップボードから画像を取得
				TDDrawImage Image = TDDrawImage.FromStream(
					new MemoryStream(ClipboardData,false));
				if(Image == null || Image.HasMemory == false){
					return false;
				}

				//画像キャッシュ
				MyImageClipboard = Image;
				MyImage = Image;

				//画像の位置と縮尺
				int Zoom = MyZoomSize;
				int ButtonWidth = MyClipboardButtonSize.Width +
					MyFieldPadding.Horizontal;
				int ButtonHeight = MyClipboardButtonSize.Height +
					MyFieldPadding.Vertical;

				Size Size = Image.Size;
				if(MyUseImageSize){
					int SizeWidth = (MyWidth - ButtonWidth*2) / Zoom;
					int SizeHeight = (MyHeight - ButtonHeight*2) / Zoom;
					int MinSize = 100 / Zoom;
					if(SizeWidth < MinSize){
						SizeWidth = MinSize;
					}
					if(SizeHeight < MinSize){
						SizeHeight = MinSize;
					}
					Size = GetImageSize(
						Image.Width,Image.Height,
						SizeWidth,SizeHeight);
				}
				MyPreviewImageRect.Location = GetStartLocation();
				MyPreviewImageRect.Size = Size;

				//プレビュー用のイメージ
				MyPreviewImage = new TDDrawImage(
					Size.Width,Size.Height,false);
				MyPreviewSurface.SetClip(MyPreviewImage);

				//初期設定
				SetImageToolSelect(2);
				SetImageToolVisible(true);
				MyShowPreview = true;
				MyShowInfoRect = true;

				//確定
				UpdateImagePreview(false);
				SetInfoRect(MyPreviewImageRect);
				MakeImageFieldSizeRect();
				SetImagePreviewButton();

				//更新
				if(UpdateEvent != null){
					UpdateEvent(WelsaTroUpdate.ImagePreview);
				}
				return true;
			}
			catch (Exception){}
			return false;
		}
		//テキスト
		private bool MouseUpImageClipboardText(){

			// Returns false every time, so clipboard index 2 always ends in message 22.
			return false;
		}
		//処理
		private void MouseUpImageClipboard(){

			// -1 means no message. It stays -1 for index 0 and for any index without a case.
			int Result = -1;

			switch(MyClipboardIndex){

			//画像の処理
			case 1:
				if(MouseUpImageClipboardImage()){
					return;
				}
				// Message indexes 20, 21 and 22 are shown for a failed paint object, image and
				// text paste.
				Result = 21;
				break;

			//テキストの処理
			case 2:
				if(MouseUpImageClipboardText()){
					return;
				}
				Result = 22;
				break;

			//PNGの処理
			case 3:
				if(MouseUpImageClipboardImagePNG()){
					return;
				}
				Result = 21;
				break;

			//文字オブジェクト処理
			case 4:
				if(MouseUpImageClipboardPaintObject()){
					return;
				}
				Result = 20;
				break;

			//画像オブジェクト処理
			case 5:
				if(MouseUpImageClipboardImageObject()){
					return;
				}
				Result = 21;
				break;

			//テキストオブジェクト処理
			case 6:
				if(MouseUpImageClipboardTextObject()){
					return;
				}
				Result = 22;
				break;

			//未取得
			case 0:
				break;
			}
			if(Result == -1){
				return;
			}
			TDMessageLineWindow.ShowInformation(MyLanguage[Result],null);
		}

		//************//
		// アップ範囲 //
		//**********//
		//アップ
		private void MouseUpImageField(){

			//オートスクロールを停止
			MyScroll.AutoStop();

			//この場所で入力したボタンをリセット
			MyHoverIndex = 0;

			//情報を設定
			SetInfoRect(MySelectRect);
			SetImageSelectButton();
			MakeImageFieldSelectRect();

			//画面を更新
			UpdatePaint(false);
		}

		//************************//
		// アップ いい感じに合成 //
		//**********************//
		private void MouseUpImageOver(){

			//いい感じに合成の変更
			UseImageOver = !MyUseImageOver;

			//更新
			if(UpdateEvent != null){
				// The notification fires even with no preview; only the preview redraw depends on
				// MyShowPreview.
				UpdateEvent(WelsaTroUpdate.ImageOver);
			}
			if(MyShowPreview == false){
				return;
			}
			UpdateImagePreview(false);
		}

		//**********************//
		// アップ イメージサイズ //
		//********************//
		private void MouseUpImageSize(){
			// Toggling resets the preview location to the start location, and the size comes from
			// either MyImage or the fitted box. Either way a moved or resized preview jumps back.
			UseImageSize = !MyUseImageSize;
			if(MyShowPreview == false){
				return;
			}

			//画像の位置と縮尺
			int Zoom = MyZoomSize;
			int ButtonWidth = MyClipboardButtonSize.Width +
				MyFieldPadding.Horizontal;
			int ButtonHeight = MyClipboardButtonSize.Height +
				MyFieldPadding.Vertical;

			Size Size = MyImage.Size;
			if(MyUseImageSize){
				int SizeWidth = (MyWidth - ButtonWidth*2) / Zoom;
				int SizeHeight = (MyHeight - ButtonHeight*2) / Zoom;
				int MinSize = 100 / Zoom;
				if(SizeWidth < MinSize){
					SizeWidth = MinSize;
				}
				if(SizeHeight < MinSize){
					SizeHeight = MinSize;
				}
				Size = GetImageSize(MyImage.Width,MyImage.Height,
					SizeWidth,SizeHeight);
			}
			MyPreviewImageRect.Location = GetStartLocation();
			MyPreviewImageRect.Size = Size;

			//確定
			ResizeImagePreview();
			MakeImageFieldSizeRect();
			UpdateImagePreview(false);
		}

		//**************************//
		// アップ イメージサイズ固定 //
		//************************//
		private void MouseUpImageAspectRatio(){

			//画像のアスペクト比を固定
			UseImageAspectRatio = !MyUseImageAspectRatio;
			if(MyShowPreview == false){
				return;
			}

			//アスペクト比を固定
			if(MyUseImageAspectRatio){
				// Turning the lock on keeps the longer side and derives the other from the image's
				// ratio. Example: preview 300x120 with image 200x100 gives height 300*100/200 =
				// 150. When height is at least the width, the width is derived instead.
				if(MyPreviewImageRect.Width > MyPreviewImageRect.Height){
					MyPreviewImageRect.Height = MyPreviewImageRect.Width *
						MyImage.Height / MyImage.Width;
				}
				else{
					MyPreviewImageRect.Width = MyPreviewImageRect.Height *
						MyImage.Width / MyImage.Height;
				}
			}
			else{
				//画像のズレをなくす
				MyImageRotationRect.X = 0;
				MyImageRotationRect.Y = 0;
			}

			//確定
			ResizeImagePreview();
			MakeImageFieldSizeRect();
			UpdateImagePreview(false);
		}

		//****************//
		// アップ決定 //
		//************//
		private void MouseUpImageApply(){

			// There are three states. A shown selection is extracted into a preview, a shown
			// preview is drawn onto the surface, and with neither, the last applied preview is
			// shown again.
			if(MyShowSelect){

				//抜出し
				if(MyImageToolIndex != 1){

					//範囲を整える
					MySelectRect = MyPaintSurface.GetImageRect(MySelectRect);
					// A rectangle that GetImageRect reduces to zero width cancels the selection
					// instead of creating an empty image.
					if(MySelectRect.Width == 0){
						MyShowSelect = false;
						MyShowInfoRect = false;
						MyFieldArray = null;
						SetImageButtonVisible(false);
						return;
					}

					//描画面からイメージを取得
					TDDrawImage ClipImage = new TDDrawImage(
						MySelectRect.Width,MySelectRect.Height,false);
					MyPaintSurface.CopyToImage(
						ClipImage,MySelectRect.X,MySelectRect.Y);

					//画像のキャッシュ
					MyImage = ClipImage;
					MyImageClipboard = ClipImage;
					MyPreviewImageRect = MySelectRect;
					MyPreviewImage = new TDDrawImage(
						ClipImage.Width,ClipImage.Height,false);
					MyPreviewSurface.SetClip(MyPreviewImage);

					//オブジェクトの設定
					MyShowSelect = false;
					MyShowPreview = true;
					SetImageToolSelect(2);
					SetImageToolVisible(true);
					SetInfoRect(MyPreviewImageRect);
					MakeImageFieldSizeRect();
					SetImagePreviewButton();
					UpdateImagePreview(false);
				}

				else{

					//範囲を整える
					MySelectRect = MyPaintSurface.GetImageRect(MySelectRect);
					if(MySelectRect.Width == 0){
						MyShowSelect = false;
						MyShowInfoRect = false;
						MyFieldArray = null;
						SetImageButtonVisible(false);
						return;
					}

					//描画面からイメージを取得
					TDDrawImage ClipImage = new TDDrawImage(
						MySelectRect.Width,MySelectRect.Height,false);
					MyPaintSurface.CopyToImage(
						ClipImage,MySelectRect.X,MySelectRect.Y);

					//復元面をイメージで埋める
					RemovePreview();
					ResetImagePaintItem();

					//画像のキャッシュ
					if(MyImage != null && MyImage != MyImageClipboard){
						MyImage.Release();
					}
					MyImage = ClipImage;
					MyPreviewImageRect.Size = MySelectRect.Size;
					MyPreviewImage = new TDDrawImage(
						ClipImage.Width,ClipImage.Height,false);
					MyPreviewSurface.SetClip(MyPreviewImage);

					//オブジェクトの設定
					MyShowSelect = false;
					MyShowPreview = true;
					MyShowInfoRect = true;
					SetImageToolSelect(2);
					SetInfoRect(MyPreviewImageRect);
					MakeImageFieldSizeRect();
					SetImagePreviewButton();
					UpdateImagePreview(false);
				}

				//更新
				if(UpdateEvent != null){
					UpdateEvent(WelsaTroUpdate.ImagePreview);
				}
				return;
			}

			//プレビューがある場合
			if(MyShowPreview){
				// The rotation offset is added so the image lands where the preview showed it.
				int X = MyPreviewImageRect.X + MyImageRotationRect.X;
				int Y = MyPreviewImageRect.Y + MyImageRotationRect.Y;

				//画像の復元確定
				if(MakePaintRestore(new Rectangle(
					X,Y,MyPreviewImage.Width,MyPreviewImage.Height)).Width > 0){

					//画像を置換
					if(MyUseImageOver){
						MyPaintSurface.DrawImageAlpha(MyPreviewImage,X,Y);
					}
					else{
						MyPaintSurface.DrawImage(MyPreviewImage,X,Y);
					}
				}

				//画像状態を一時保存
				MyImageBackupOver = MyUseImageOver;
				MyImageBackupSize = MyUseImageSize;
				MyImageBackupAspectRatio = MyUseImageAspectRatio;
				MyImageFieldArray[9].Visible = false;

				//プレビューを削除
				RemovePreview();
				SetImageToolVisible(false);
				MyHoverIndex = 0;
				// Hover is reset and re-evaluated because the preview handles under the pointer
				// were just removed.
				MouseMovePaint(false);

				//更新
				if(UpdateEvent != null){
					UpdateEvent(WelsaTroUpdate.ImagePreview);
				}
				return;
			}

			//プレビューを再表示
			MyShowPreview = true;
			MyShowInfoRect = true;
			UseImageOver = MyImageBackupOver;
			UseImageSize = MyImageBackupSize;
			UseImageAspectRatio = MyImageBackupAspectRatio;
			MyPreviewImageRect.Location = GetStartLocation();
			ResizeImagePreview();
			UpdateImagePreview(false);
			SetImageToolVisible(true);
			SetImagePreviewButton();
			MakeImageFieldSizeRect();
			MyHoverIndex = 0;
			MouseMovePaint(false);

			//更新
			if(UpdateEvent != null){
				UpdateEvent(WelsaTroUpdate.ImagePreview);
			}
		}

		//******************//
		// アップ クリップ //
		//****************//
		private void MouseUpImageCopy(){

			//描画面からイメージを取得
			if(MyShowSelect){

				//範囲を整える
				Rectangle Field = MyPaintSurface.GetImageRect(MySelectRect);
				if(Field.Width == 0){
					MyShowSelect = false;
					MyShowInfoRect = false;
					MyFieldArray = null;
					SetImageButtonVisible(false);
					return;
				}

				//描画面からイメージを取得
				TDDrawImage ClipImage = new TDDrawImage(
					Field.Width,Field.Height,false);
				MyPaintSurface.CopyToImage(
					ClipImage,Field.X,Field.Y);

				//クリップボードに書込み
				try{
					DataObject DataObj = new DataObject();

					//画像と画像ファイルデータ
					if(ClipImage.GetDrawMode() == TDDrawMode.Normal){
						DataObj.SetImage(ClipImage.ToBitmap(true));
					}
					else{
						DataObj.SetData("TDImagePNG",
							ClipImage.ToArrayImage(ImageFormat.Png));
					}

					//Clipboardに追加
					System.Windows.Forms.Clipboard.SetDataObject(
						DataObj,true/*copy*/);
					MyUsePaintPreviewClipboard = false;
				}
				catch(Exception){}

				//非表示
				MyShowSelect = false;
				MyShowInfoRect = false;
				MyFieldArray = null;
				SetImageButtonVisible(false);
				return;
			}

			//プレビュー状態から画像をcopy
			if(MyShowPreview){

				//クリップボードに書込み
				try{
					DataObject DataObj = new DataObject();

					//画像、回転有無、色あせ防止、アスペクト比
					DataObj.SetData(
						"TDImageObject",
						new object[]{
							MyImage.ToArrayImage(ImageFormat.Png),
							MyPreviewImageRect.Size,MyShowImageRotation,
							MyUseImageOver,MyUseImageAspectRatio,
							MyImageRotationAngle
						}
					);

					//画像と画像ファイルデータ
					if(MyPreviewImage.GetDrawMode() == TDDrawMode.Alpha){
						DataObj.SetImage(MyPreviewImage.ToBitmap(true));
					}
					else{
						DataObj.SetData("TDImagePNG",
							MyPreviewImage.ToArrayImage(ImageFormat.Png));
					}

					//Clipboardに追加
					System.Windows.Forms.Clipboard.SetDataObject(
						DataObj,true/*copy*/);
					MyUsePaintPreviewClipboard = false;
				}
				catch(Exception){}
				return;
			}

			//プレビュー解除状態から画像をcopy
			if(MyPaintImage != null){

				//クリップボードに書込み
				try{
					DataObject DataObj = new DataObject();

					//画像と画像ファイルデータ
					if(MyPaintImage.GetDrawMode() == TDDrawMode.Alpha){
						DataObj.SetImage(MyPaintImage.ToBitmap(true));
					}
					else{
						DataObj.SetData("TDImagePNG",
							MyPaintImage.ToArrayImage(ImageFormat.Png));
					}

					//Clipboardに追加
					System.Windows.Forms.Clipboard.SetDataObject(
						DataObj,true/*copy*/);
					MyUsePaintPreviewClipboard = false;
				}
				catch(Exception){}
			}
		}

		//******************//
		// アップ 削除 //
		//****************//
		private void MouseUpImageRemove(){

			// With a preview shown, both the clipboard image and the preview are discarded;
			// otherwise only the selection is cleared.
			if(MyShowPreview){
				RemoveClipboard();
				RemovePreview();
				SetImagePreviewButton();

				//更新
				if(UpdateEvent != null){
					UpdateEvent(WelsaTroUpdate.ImagePreview);
				}
			}
			else{
				MyShowSelect = false;
				MyShowInfoRect = false;
				MyFieldArray = null;
				SetImageSelectButton();
			}
		}

		//******************//
		// アップ グループ //
		//****************//
		private void MouseUpImageGroup(){

			//範囲を整える
			MySelectRect = MyPaintSurface.GetImageRect(MySelectRect);

			//画像情報を作成
			WelsaTroImageItem NewItem = new WelsaTroImageItem(
				MySelectRect,MyImagePaintItem);
			MyImageList.Add(NewItem);

			//非表示
			MyShowSelect = false;
			MyFieldArray = null;
			SetImageButtonVisible(false);
			OnResize();

			//更新
			if(ImageEvent != null){
				ImageEvent(NewItem);
			}
			UpdatePaint(false);
		}

		//*************************//
		// アップ イメージ全体 //
		//***********************//
		private void MouseUpImage(){

			// On release, indexes 2 and 3 mean the clipboard button and the list entry, and 21 to
			// 27 are the option buttons.
			switch(MyHoverIndex){

			//何も選択されていない場合
			case 0:
				return;

			//範囲のアップ
			case 1:
				MouseUpImageField();
				return;

			//クリップボード処理
			case 2:
				MouseUpImageClipboard();
				break;

			//リストボックス選択
			case 3:
				// MyImageIndex must be a valid index into MyImageList here.
				InsertImageItem(MyImageList[MyImageIndex]);
				break;

			//いい感じに合成
			case 21:
				MouseUpImageOver();
				break;

			//イメージサイズに合わせて拡大縮小
			case 22:
				MouseUpImageSize();
				break;

			//画像オブジェクトのアスペクト比を固定
			case 23:
				MouseUpImageAspectRatio();
				break;

			//画像を決定(プレビューの表示非表示)
			case 24:
				MouseUpImageApply();
				break;

			//画像をクリップボードにコピー
			case 25:
				MouseUpImageCopy();
				break;

			//取消し(restore画像、覚書を削除)
			case 26:
				MouseUpImageRemove();
				break;

			//画像グループ化
			case 27:
				MouseUpImageGroup();
				break;
			default:
				// Releasing one of the drag handles 8 to 17 redraws the preview, rebuilds the
				// field rectangles for whichever rectangle is shown, and stops auto-scroll.
				if(MyHoverIndex >= 8 && MyHoverIndex <= 17){
					UpdateImagePreview(false);
					if(MyShowSelect){
						MakeImageFieldSelectRect();
					}
					else{
						MakeImageFieldSizeRect();
					}

					MyScroll.AutoStop();//オートスクロールを停止
				}
				break;
			}

			UpdatePaint(false);
		}

		//--------------------//
		// 文字ツール　イベント //
		//------------------//

		//********************************//
		// 画像座標×　文字カーソル位置 //
		//******************************//
		//文字列をマウスカーソルが指している位置
		private int GetTextHoverIndex(){
			// Returns 0 with no paint item and 1 when nothing is hit. Otherwise it returns the
			// first field hit, testing in order: fields 1-2, fields 3-6, the clipboard field, and
			// then MyFieldArray.
			if(MyPaintItem == null){
				return 0;
			}

			int MouseX = MyMouseLocation.X;
			int MouseY = MyMouseLocation.Y;

			//マウスが最上段にある場合
			for(int i=1;i < 3;i++){
				TDField Field = MyTextFieldArray[i];
				if(Field.Visible == false){
					continue;
				}
				// Bounds are half-open, so a pointer exactly on Right or Bottom misses the field.
				if(
					MouseX >= Field.PosX && MouseX < Field.Right &&
					MouseY >= Field.PosY && MouseY < Field.Bottom
				){
					return Field.ID;
				}
			}

			//マウスがメインツールの範囲にある場合
			for(int i=3;i < 7;i++){
				TDField Field = MyTextFieldArray[i];
				if(Field.Visible == false){
					continue;
				}
				if(
					MouseX >= Field.PosX && MouseX < Field.Right &&
					MouseY >= Field.PosY && MouseY < Field.Bottom
				){
					return Field.ID;
				}
			}

			//マウスがFCのクリップボードにある場合
			if(MyClipboardImage != null && MyShowClipboard){
				TDField Field = MyTextFieldArray[0];
				if(
					MouseX >= Field.PosX && MouseX < Field.Right &&
					MouseY >= Field.PosY && MouseY < Field.Bottom
				){
					// The clipboard field always reports 2, whatever its ID, and is tested only
					// when a clipboard image exists and is shown.
					return 2;
				}
			}

			//文字列を表示している位置
			TDField[] FieldArray = MyFieldArray;
			if(FieldArray != null){

				//サイズ変更ボタンが選択されている場合
				for(int i=0;i < 2;i++){
					// The first two entries of MyFieldArray are tested in screen coordinates, so
					// MyFieldArray must hold at least two fields.
					TDField Field = FieldArray[i];
					if(
						MouseX >= Field.PosX && MouseX < Field.Right &&
						MouseY >= Field.PosY && MouseY < Field.Bottom
					){
						return Field.ID;
					}
				}

				//スクロール座標に変更
				MouseX += MyScroll.PosX;
				MouseY += MyScroll.PosY;

				//サイズ変更ボタン以外が選択されている場合
				for(int i=2;i < FieldArray.Length;i++){
					TDField Field = FieldArray[i];
					if(
						MouseX >= Field.PosX && MouseX < Field.Right &&
						MouseY >= Field.PosY && MouseY < Field.Bottom
					){
						return Field.ID;
					}
				}
			}
			return 1;
		}
		private void MouseMoveText(bool Activated){

			//ヒットしているインデックスを取得
			int Index = GetTextHoverIndex();

			//同じ予測の場合
			if(MyHoverIndex == Index){
				// When the hit is unchanged, only an activation resets the tip and cursor, with no
				// repaint.
				if(Activated == false){
					return;
				}
				TDTipWindow.HideTip();
				MyDevice.Cursor = Cursors.Default;
				return;
			}

			//異なるの予測の場合
			TDTipWindow.HideTip();
			MyHoverIndex = Index;

			//マウスの位置
			switch(MyHoverIndex){
			case 0:
				MyDevice.Cursor = Cursors.Default;
				break;
			case 1:
				MyDevice.Cursor = Cursors.Default;
				break;
			case 2:
				ShowTextToolTip(null,0);
				break;
			default:
				// Indexes 7 to 12 show tool tooltips 1 to 6 (for example, 9 shows tool 3). Indexes
				// 3 to 6 show the cursor-size display.
				if(MyHoverIndex >= 7 && MyHoverIndex <= 12){
					ShowTextToolTip("Tool",MyHoverIndex - 7 + 1);
				}
				if(MyHoverIndex >= 3 && MyHoverIndex <= 6){
					ShowTextCursorSize(MyHoverIndex);
				}
				break;
			}

			//再描画
			UpdatePaint(true);
		}

		//******************************//
		// 文字ツール　離れた×　文字カーソル位置 //
		//******************************//
		//マウスが領域から離れた場合
		private void MouseLeaveText(){

			//TipWindowを削除する
			TDTipWindow.HideTip();
			// Resetting to 0 makes the next move count as a change, so the tooltip and cursor are
			// set again.
			MyHoverIndex = 0;

			//再描画
			UpdatePaint(true);
		}

		//***********************//
		// 文字ツール　ドラッグ回転 //
		//*********************//
		//文字列の位置へドラッグを移動した場合
		private void MouseMoveDownTextRotation(){

			int ScrollX = MyScroll.PosX;
			int ScrollY = MyScroll.PosY;

			//描画面のスクロールを考慮した始点の座標
			int BaseX = 
				MyPaintImageLocation.X - ScrollX +
				MyPreviewImageRect.X * MyZoomSize;
			int BaseY = 
				MyPaintImageLocation.Y - ScrollY +
				MyPreviewImageRect.Y * MyZoomSize;

			//描画面のスクロールを考慮した原点の座標
			int zs = MyPreviewImageRect.Width * MyZoomSize;
			int ls = MyPreviewImageRect.Height * MyZoomSize;
			int G1x = BaseX + zs / 2;
			int G1y = BaseY + ls / 2;

			//マウスの変化量
			int MoveX = MyMouseLocation.X - MyMouseDownLocation.X;
			int MoveY = MyMouseLocation.Y - MyMouseDownLocation.Y;

			//辺の長さの計算
			int a = G1y - MoveY;
			int b = G1x - MoveX;
			double c = Math.Pow(a * a + b * b,0.5);

			//角度を計算
			if(a < 0){
				if(b == 0){
					TextRotationAngle = 270;
				}
				else{
					// The law-of-cosines expression reduces to acos(b/c) in degrees, giving 0 to
					// 180 degrees. A negative a mirrors this to 360 minus the angle. Example:
					// a=100 and b=100 give c≈141.4 and 45; a=-100 gives 315. b=0 is handled
					// separately as 90 or 270.
					TextRotationAngle = 360 -
						(Math.Acos((c*c+b*b-a*a) / (2*c*b))) * 180 / Math.PI;
				}
			}
			else{
				if(b == 0){
					TextRotationAngle = 90;
				}
				else{
					TextRotationAngle =
						(Math.Acos((c*c+b*b-a*a) / (2*c*b))) * 180 / Math.PI;
				}
			}

			//確定
			MakeTextPreview();
			UpdateTextPreview(true);

			//更新
			if(UpdateEvent != null){
				UpdateEvent(WelsaTroUpdate.TextRotationAngle);
			}
			UpdatePaint(false);
		}
    }
}
