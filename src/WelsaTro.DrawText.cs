using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using TDDraw;
using TDDrawUser;

namespace WelsaTro
{
	public partial class WelsaTroControl :TDDrawControl
	{
		/// <summary>
		/// Drags the text preview: converts the pointer to image pixels and subtracts the grab
		/// offset saved in MouseDownText, so the preview keeps the same point under the pointer.
		/// Example: pointer 250, image origin 10, scroll 0, zoom 2 gives pixel 120; with grab
		/// offset 20 the preview X becomes 100.
		/// </summary>
		void MouseMoveDownTextMove()
		{
			int x=( MyMouseLocation.X-MyPaintImageLocation.X+MyScroll.PosX)/MyZoomSize-MyMouseDownLocation.X;

			int y=( MyMouseLocation.Y-MyPaintImageLocation.Y+MyScroll.PosY)/MyZoomSize-MyMouseDownLocation.Y;

			// Skips the repaint while the pointer stays inside the same image pixel, which happens
			// often when zoom is above 1.
			if( MyPreviewImageRect.X==x && MyPreviewImageRect.Y==y ) return;
			
			MyPreviewImageRect.X=x;
			MyPreviewImageRect.Y=y;
			
			SetInfoRect( MyPreviewImageRect );
			// In non-overwrite mode the preview is rebuilt at each new position; the overwrite
			// preview is not rebuilt here.
			if( MyUseTextOver==false ) UpdateTextPreview( true );
			UpdatePaint( false );
		}

		void MouseMoveDownText()
		{
			switch( MyHoverIndex )
			{
				case 5:
					MouseMoveDownTextRotation(); //회전
					break;
				case 6:
					MouseMoveDownTextMove(); //이동
					break;
				default:
					return;
			}

			// Runs only for rotation and move drags, so the view scrolls when the pointer nears
			// the edge; other hover indexes return before this.
			MyScroll.AutoRun( 0, 0, MyWidth, MyHeight, 
				MyMouseLocation, MyZoomSize, 30 ); //미리보기 범위 최대까지 좌표로 가면 이미지 이동
		}

		void MouseDownText()
		{
			switch( MyHoverIndex )
			{
			case 0:
			case 1:
				return;
			case 3: //X좌표
				// The X and Y fields accept any Int32, so the text may be placed partly or wholly
				// off the image.
				OpenInfoValue( MyFieldArray[0].PosX, 0, 
					MyPreviewImageRect.X, Int32.MinValue, Int32.MaxValue );
				return;
			case 4: //Y좌표
				OpenInfoValue( MyFieldArray[1].PosX, 1, 
					MyPreviewImageRect.Y, Int32.MinValue, Int32.MaxValue );
				return;
			case 5:
				//회전 레버
				MyMouseDownLocation.X=MyMouseLocation.X-MyFieldArray[2].PosX+
					MyScroll.PosX-MyRotationLeverSize.Width/2;
				MyMouseDownLocation.Y=MyMouseLocation.Y-MyFieldArray[2].PosY+
					MyScroll.PosY-MyRotationLeverSize.Height/2;

				// Keeps the preview rectangle as it was at press time for the rotation drag to
				// work from.
				MyMouseDownImageRect=MyPreviewImageRect;
				break;
			case 6: //미리보기 색인
				// With a selection shown, the grab offset is measured from the selection rectangle
				// instead of the preview rectangle.
				if( MyShowSelect==true )
				{
					MyMouseDownLocation.X=(MyMouseLocation.X-MyPaintImageLocation.X+
						MyScroll.PosX)/MyZoomSize-MySelectRect.X;
					MyMouseDownLocation.Y=(MyMouseLocation.Y-MyPaintImageLocation.Y+
						MyScroll.PosY)/MyZoomSize-MySelectRect.Y;
				}
				else
				{
					MyMouseDownLocation.X=(MyMouseLocation.X-MyPaintImageLocation.X+
						MyScroll.PosX)/MyZoomSize-MyPreviewImageRect.X;
					MyMouseDownLocation.Y=(MyMouseLocation.Y-MyPaintImageLocation.Y+
						MyScroll.PosY)/MyZoomSize-MyPreviewImageRect.Y;
				}
				break;
			case 2: //클립보드 선택
				break;
			default:
				// Hover indexes 7 and 8 map to text tools 1 and 2.
				if( MyHoverIndex>=7 && MyHoverIndex<=8 )
				{
					SetTextToolSelect( MyHoverIndex-7+1 );
					//문자 도구가 선택됨
				}
				break;
			}

			UpdatePaint( false );
		}
		
		bool MouseUpTextClipboardPaintObject()
		{
			return false;
		}
		
		/// <summary>
		/// Pastes an item copied by MouseUpTextCopy. The array layout must match there: name, size,
		/// style, color, lines, rotation flag, overwrite flag, angle.
		/// </summary>
		bool MouseUpTextClipboardTextObject()
		{
			// Returns false when GetClipboardVersion rejects the data; the caller then shows a
			// message.
			if( GetClipboardVersion()==false ) return false;

			// The current preview is removed before parsing, so a failed paste still leaves no
			// preview.
			RemoveText(); //텍스트 붙여넣기 미리보기 끄기

			try
			{
				Object[] aObject=(Object[])Clipboard.GetData( "TDTextObject" );
				
				String aName=(String)aObject[0];
				Single aSize=(Single)aObject[1];
				FontStyle aStyle=(FontStyle)aObject[2];
				UInt32 aColor=(UInt32)aObject[3];
				String[] aTextArray=(String[])aObject[4];
				// An empty line array is treated as a failed paste.
				if( aTextArray==null || aTextArray.Length==0 ) return false;
				Boolean aRotation=(Boolean)aObject[5];

				Boolean aOver=(Boolean)aObject[6]; //2012/11/07 추가
				double aAngle=(double)aObject[7];

				TDDrawFont aFont=new TDDrawFont( aName, aSize, aStyle, GraphicsUnit.Pixel );
				// Rejects the paste when the font cannot be created with the stored name, for
				// example when it is not installed, so no substitute face is used.
				if( aFont==null || aFont.Name!=aName || aFont.HasHandle==false ) return false;
				UseTextOver=aOver; //텍스트 그리기, 이미지 덮어쓰기
				MyTextRotationAngle=aAngle; //텍스트 그리기, 회전 각도
			
				TextFont=aFont; //문자 미리보기 설정
				TextColor=aColor;

				MyTextArray=aTextArray;
				// Order matters: text size, then mask, then start location, since the location is
				// placed from the measured size.
				MakeTextSize();
				MakeTextMemoryMask();
				MyPreviewImageRect.Location=GetStartLocation(); //왼쪽 위치, 문자 미리보기 화살표 표시 범위 설정
				MyTextFieldArray[MyTextToolIndex].Select=false; //텍스트 미리보기상자 선택 제거
				MyShowTextRotation=aRotation;
				MyTextRotationRect.X=0;
				MyTextRotationRect.Y=0;
				// Text tool 1 is the plain preview and 2 the rotated one; the old box is
				// deselected first so only one stays selected.
				MyTextToolIndex=( aRotation==false ) ? 1 : 2;
				MyTextFieldArray[MyTextToolIndex].Select=true; //텍스트 미리보기상자 선택
				MakeTextPreview(); //텍스트 미리보기 선택 색상

				//텍스트 미리보기 표시
				MyShowPreview=true;
				SetTextToolVisible( true );
				SetTextButtonVisible( true );
				MyShowInfoRect=true;
				SetInfoRect( MyPreviewImageRect ); //정보 값 설정
				MakeTextFieldSizeRect();
				UpdateTextPreview( false );
			
				UpdatePaint( false );
				if( UpdateEvent!=null ) UpdateEvent( WelsaTroUpdate.TextClipboard );

				return true;
			}
			catch( Exception )
			{
			}
			
			return false;
		}

		bool MouseUpTextClipboardImageObject()
		{
			return false;
		}
		
		bool MouseUpTextClipboardImage()
		{
			return false;
		}

		bool MouseUpTextClipboardImagePNG()
		{
			return false;
		}

		bool MouseUpTextClipboardText()
		{
			RemoveText(); //텍스트 붙여넣기 미리보기 끄기

			try
			{
				string aText=Clipboard.GetText();
				// Splits only on Environment.NewLine, so a lone line feed stays inside a line; an
				// empty clipboard gives one empty line, which passes the check.
				string[] aTextArray=aText.Split( new String[]{ Environment.NewLine }, 
					StringSplitOptions.None );
				if( aTextArray==null || aTextArray.Length==0 ) return false;

				InsertText( MyTextFont, aTextArray, MyTextColor );
				if( UpdateEvent!=null ) UpdateEvent( WelsaTroUpdate.TextClipboard );
				
				return true;
			}
			catch( Exception )
			{
			}
			
			return false;
		}
		
		void MouseUpTextClipboard()
		{
			// Stays -1 for an unknown clipboard kind, in which case no message is shown. Otherwise
			// it picks the failure message: 20 for paint objects, 21 for images, 22 for text.
			int aIndex=-1;
			switch( MyClipboardIndex )
			{
				case 1:
					if( MouseUpTextClipboardImage()==true ) return;
					aIndex=21;
					break;
				case 2:
					if( MouseUpTextClipboardText()==true ) return;
					aIndex=22;
					break;
				case 3:
					if( MouseUpTextClipboardImagePNG()==true ) return;
					aIndex=21;
					break;
				case 4:
					if( MouseUpTextClipboardPaintObject()==true ) return;
					aIndex=20;
					break;
				case 5:
					if( MouseUpTextClipboardImageObject()==true ) return;
					aIndex=21;
					break;
				case 6:
					if( MouseUpTextClipboardTextObject()==true ) return;
					aIndex=22;
					break;
			}

			if( aIndex==-1 ) return;
			TDMessageLineWindow.ShowInformation( MyLanguage[aIndex], null ); //정보 표시
		}
		
		void MouseUpTextOver()
		{
			// Toggles the overwrite mode; the preview is rebuilt only if it is shown.
			UseTextOver=MyUseTextOver==false; //텍스트 그리기, 이미지 덮어쓰기

			if( MyShowPreview==false ) return;

			UpdateTextPreview( false );
		}

		void MouseUpTextInsert()
		{
			// The first press only shows the preview, restoring the last used overwrite mode; the
			// next press stamps it.
			if( MyShowPreview==false )
			{
				UseTextOver=MyTextBackOver; //텍스트 그리기, 이미지 덮어쓰기

				MyPreviewImageRect.Location=GetStartLocation(); //왼쪽 위치, 문자 미리보기 화살표 표시 범위 설정
				MakeTextPreview();
			
				//텍스트 미리보기 표시
				MyShowPreview=true;
				SetTextToolVisible( true );
				SetTextButtonVisible( true );
				MyShowInfoRect=true;
				SetInfoRect( MyPreviewImageRect ); //정보 값 설정
				MakeTextFieldSizeRect();
				UpdateTextPreview( false );

				//텍스트 삽입 후 화살표 모양
				MyHoverIndex=0;
				MouseMovePaint( false );

				if( UpdateEvent!=null ) UpdateEvent( WelsaTroUpdate.TextClipboard ); //클립보드 활성화
				return;
			}

			// The stamp position includes the rotation offset, because a rotated preview image can
			// start before the preview rectangle.
			int x=MyPreviewImageRect.X+MyTextRotationRect.X;
			int y=MyPreviewImageRect.Y+MyTextRotationRect.Y;

			//2012/11/04a
			if( MakePaintRestore( 
				new Rectangle( x, y, MyPreviewImage.Width, MyPreviewImage.Height ) ).Width>0 ) //실패하면 수정하지 않음
			{
				if( MyUseTextOver==true ) MyPaintSurface.DrawImageAlpha( MyPreviewImage, x, y );
				else MyPaintSurface.DrawImage( MyPreviewImage, x, y );
			}

			//2012/11/04a
			MyTextBackOver=MyUseTextOver; //텍스트 그리기, 덧그리기 여부

			MyTextFieldArray[5].Visible=false;  //회전 레버
			MyTextFieldArray[6].Visible=false;  //텍스트 이동 색인


			RemovePreview();

			//문자 도구 명령 취소
			//텍스트 도구 목록 숨기기
			SetTextToolVisible( false );

			//화살표 모양
			MyHoverIndex=0;
			MouseMoveText( false );

			if( UpdateEvent!=null ) UpdateEvent( WelsaTroUpdate.TextToolIndex );
		}
		
		void MouseUpTextCopy()
		{
			//TextOver 변수를 업데이트하면 기존 변수로 되돌릴 수 없습니다.
			bool aOver=MyUseTextOver;
			//텍스트 그리기, 복사된 이미지 덮어쓰기
			MyUsePaintPreviewClipboard=true;

			// The copy is always rendered in overwrite mode, so the PNG holds the text over a
			// transparent background.
			if( MyUseTextOver==false )
			{
				MyUseTextOver=true; //텍스트 그리기, 이미지 덮어쓰기
				UpdateTextPreview( false );
			}


			// Eight slots, read back by index in MouseUpTextClipboardTextObject; the order must
			// stay in step with it.
			Object[] aObject=new Object[8];
			aObject[0]=MyTextFont.Name;
			aObject[1]=MyTextFont.Size;
			aObject[2]=MyTextFont.Style;
			aObject[3]=MyTextColor;
			aObject[4]=MyTextArray;

			aObject[5]=MyShowTextRotation;
			aObject[6]=aOver;
			aObject[7]=MyTextRotationAngle; //2012/11/07 추가

			try
			{
				DataObject aData=new DataObject();
				aData.SetData( "TDTextObject", aObject );

				//이미지 미리보기 PNG의 변경된 결과가 복사됩니다.
				aData.SetData( "TDImagePNG",
					MyPreviewImage.ToArrayImage( ImageFormat.Png ) );
						//PNG 형식으로 유지

				Clipboard.SetDataObject( aData, true );
				// Cleared only on success; if SetDataObject throws, the flag stays true.
				MyUsePaintPreviewClipboard=false; //미리보기 이미지 그리기 클립보드, TextOver 이미지 그리기 처리
			}
			catch( Exception )
			{
			}
			//2012/10/31g
			if( aOver==false )
			{
				MyUseTextOver=false; //텍스트 그리기, 이미지 덮어쓰기
				//텍스트 그리기 업데이트
				UpdateTextPreview( false );
			}
		}

		void MouseUpTextRemove()
		{
			RemoveText();
		}
		
		//미리보기 도구
		void MouseUpText()
		{
			switch( MyHoverIndex )
			{
				case 0:
				case 1:
					return;
				case 2: //클립보드 선택
					MouseUpTextClipboard();
					break;
				case 9:
					MouseUpTextOver();
					break;
				case 10:
					MouseUpTextInsert();
					break;
				case 11:
					MouseUpTextCopy();
					break;
				case 12:
					MouseUpTextRemove();
					break;
				default:
					// Ends a rotation or move drag: rebuilds the preview, recomputes field bounds
					// and stops auto scrolling.
					if( MyHoverIndex>=5 && MyHoverIndex<=6 )
					{
						UpdateTextPreview( false );
						MakeTextFieldSizeRect();
						
						MyScroll.AutoStop(); //화면 스크롤 중지
					}
					break;
			}
			
			UpdatePaint( false );
		}
	}
}
