/*
 * Maps the mouse position to a hover code for the animation editor, then turns that code into a
 * cursor shape, a tooltip or a drawn coordinate cursor. GetAnimationHoverIndex hit-tests in a
 * fixed priority order and the first match wins: toolbar fields, then the clipboard preview box,
 * the position fields, the scrolled arrow fields, and finally the image tool's targets on the
 * canvas (image groups, selection rectangle, resize bands and per-frame move points).
 * MouseMoveAnimation calls it on every move and keeps the result in the pair MyHoverIndex and
 * MyAnimationHoverIndex. It reapplies cursor and tip only when that pair changes.
 * MouseLeaveAnimation clears the pair and the cursor display flags, so the next move starts fresh.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using TDMedia;
using TDDrawUser;
using TDDraw;

namespace WelsaTro
{
	public partial class WelsaTroControl : TDDrawControl
	{
		//이미지 그리기
		int GetAnimationHoverIndex( ref int ItemIndex )
		{
			// Without a paint item nothing is hit-tested and code 0 comes back, leaving ItemIndex
			// as the caller set it, which is -1 in MouseMoveAnimation.
			if( MyPaintItem==null ) return 0;
			//0- 없음 - 포인터는 기본 모양입니다.
			//1-그리기 화면 - 변경된 포인터 모양 형상
			//그 외- 도구 색인

			int x=MyMouseLocation.X;
			int y=MyMouseLocation.Y;

			//애니메이션 도구 목록
			for( int i=1; i<11; i++ )
			{
				// Slots 1 to 10, and in the next loop 11 to 21, are tested in order, and the first
				// visible field containing the point returns its ID. Right and Bottom are
				// exclusive. Slot 0 is the preview box, tested separately below.
				TDField aField=MyAnimationFieldArray[i];
				if( aField.Visible==false ) continue;
				if( x<aField.PosX || x>=aField.Right ||	y<aField.PosY || y>=aField.Bottom ) continue;
				return aField.ID;
			}
			//2013/09/01 도구 색인
			for( int i=11; i<22; i++ )
			{
				TDField aField=MyAnimationFieldArray[i];
				if( aField.Visible==false ) continue;
				if( x<aField.PosX || x>=aField.Right ||	y<aField.PosY || y>=aField.Bottom ) continue;
				return aField.ID;
			}

			//복사 이미지 색인
			if( MyClipboardImage!=null && MyShowClipboard==true )
			{
				// The preview box counts only while a copied image exists and is shown, and it
				// reports the fixed code 2 rather than a field ID.
				TDDrawUser.TDField aField=MyAnimationFieldArray[0]; //미리보기 박스 컨트롤
					if( x>=aField.PosX && x<aField.Right && 
					y>=aField.PosY && y<aField.Bottom ) return 2;
			}

			if( MyShowAnimationPosition==true )
			{
				// Position fields are tested only while the position panel is shown, and hidden
				// entries are skipped as in the toolbar loops.
				for( int i=0; i<10; i++ )
				{
					TDDrawUser.TDField aField=MyAnimationPositionFieldArray[i]; //위치 정보 제어
					if( aField.Visible==false ) continue;
					if( x<aField.PosX || x>=aField.Right || 
						y<aField.PosY || y>=aField.Bottom ) continue;
					return aField.ID;
				}
			}
			
			//미리보기 화살표 색인
			if( MyFieldArray!=null )
			{
				// These fields lie in scrolled content space, so the scroll offset is added to the
				// mouse point. Unlike the loops above, Visible is not checked here.
				int aX=x+MyScroll.PosX; //스크롤 위치 적용
				int aY=y+MyScroll.PosY;
				for( int i=0; i<MyFieldArray.Length; i++ )
				{
					TDField aField=MyFieldArray[i];				
					if( aX<aField.PosX || aX>=aField.Right ||
						aY<aField.PosY || aY>=aField.Bottom ) continue;
					return aField.ID;
				}
			}

			//이미지 도구
			if( MyAnimationToolIndex==2 )
			{
				int aX, aY;

				switch( MyAnimationImageToolIndex )
				{
				case 0: //이미지 선택
					// Mouse to image pixel: with zoom 4, scroll 10 and image origin 20, a mouse X
					// of 50 gives (50+10-20)/4 = 10. Integer division truncates toward zero, so
					// points up to zoom-1 pixels left of or above the origin also give 0.
					aX=(x+MyScroll.PosX-MyPaintImageLocation.X)/MyZoomSize;
					aY=(y+MyScroll.PosY-MyPaintImageLocation.Y)/MyZoomSize;
					
					int aI=MyAnimationFrameIndex; //현재 프레임
					// Groups are scanned from the end of the list, so a later group wins where
					// groups overlap. Each group's position comes from its memory value for the
					// current frame.
					for( int i=MyAnimationMain.ImageGroupList.Count-1; i>=0; i-- )
					{
						TDAnimationImageGroup aGroup=
							MyAnimationMain.ImageGroupList[i];
						if( aGroup.Visible==false ) continue;
						
						TDAnimateMemoryValue aValue=aGroup.Memory.GetValue( aI );
						TDAnimationImage aItem=aGroup.ImageItem;

						int aImageX, aImageY, aImageW, aImageH;
						// The hit size depends on the value type. Type 0 uses the item width when
						// the image has items and the full width otherwise. Type 1 uses the full
						// width and type 5 the item width. Any other type uses the size stored in
						// the frame value.
						switch( aValue.Type )
						{
						case 0:
							aImageX=aValue.PosX; //그리기 위치
							aImageY=aValue.PosY;
							aImageW=( aItem.HasItem==true ) ?
								aItem.ItemWidth : //여러 모양
								aItem.Width; //단일 개체
							aImageH=aItem.Height;
							break;
						case 1:
							aImageX=aValue.PosX; //그리기 위치
							aImageY=aValue.PosY;
							aImageW=aItem.Width;
							aImageH=aItem.Height;
							break;
						case 5:
							aImageX=aValue.PosX; //그리기 위치
							aImageY=aValue.PosY;
							aImageW=aItem.ItemWidth;
							aImageH=aItem.Height;
							break;
						default:
							aImageX=aValue.PosX;
							aImageY=aValue.PosY;
							aImageW=aValue.Width;
							aImageH=aValue.Height;
							break;
						}

						if( aX<aImageX || aX>=aImageX+aImageW ||
							aY<aImageY || aY>=aImageY+aImageH ) continue;
						
						// The hit box is mapped back to control coordinates, the inverse of the
						// step above: image X 10 at zoom 4, scroll 10 and origin 20 gives
						// 10*4-10+20 = 50, and width and height scale by the zoom.
						MyAnimationHoverRect.X=
							aImageX*MyZoomSize-MyScroll.PosX+MyPaintImageLocation.X;
						MyAnimationHoverRect.Y=
							aImageY*MyZoomSize-MyScroll.PosY+MyPaintImageLocation.Y;
						MyAnimationHoverRect.Width=aImageW*MyZoomSize;
						MyAnimationHoverRect.Height=aImageH*MyZoomSize;
						ItemIndex=i; //선택한 이미지 그룹
						return 1; //그림 선택됨
					}

					break;
				case 2: //선택 영역 이동
					aX=(x+MyScroll.PosX-MyPaintImageLocation.X)/MyZoomSize;
					aY=(y+MyScroll.PosY-MyPaintImageLocation.Y)/MyZoomSize;

					if( aX<MySelectRect.X || aX>=MySelectRect.Right ||
						aY<MySelectRect.Y || aY>=MySelectRect.Bottom ) break;

					// This mode leaves ItemIndex untouched, so MouseMoveAnimation sees -1 with
					// this code.
					return 7; //선택 영역 안
				case 3:
					aX=(x+MyScroll.PosX-MyPaintImageLocation.X)/MyZoomSize;
					aY=(y+MyScroll.PosY-MyPaintImageLocation.Y)/MyZoomSize;

					if( MyZoomSize>1 ) //확대 비율이 1픽셀을 초과하면 이동 위치 점 검사
					{
						// Each frame from MyAnimationFrameBegin for MyAnimationFrameCount frames
						// is checked for an exact pixel match with its move point. A hit reports
						// that frame's list index, so the cursor logic can tell it apart from the
						// current frame.
						int aStart=MyAnimationFrameBegin;
						int aEnd=MyAnimationFrameBegin+MyAnimationFrameCount;
						while( aStart<aEnd )
						{
							Point aPoint=MyAnimationMoveList[aStart++]; //프레임 이동 위치
							if( aX!=aPoint.X || aY!=aPoint.Y ) continue;

							// aStart was already advanced past the matching entry, hence the minus
							// one.
							ItemIndex=aStart-1; //선택한 프레임

							return 7;
						}
					}

					//2013/09/04 변경됨
					if( aX<MySelectRect.X || aX>=MySelectRect.Right ||
						aY<MySelectRect.Y || aY>=MySelectRect.Bottom ) break; // 적중하지 않음

					// Inside the selection but on no move point, the current frame is reported,
					// which MouseMoveAnimation shows as the move cursor.
					ItemIndex=MyAnimationFrameIndex;
					return 7; //선택 영역 안
				case 4: //크기 조정
					aX=(x+MyScroll.PosX-MyPaintImageLocation.X)/MyZoomSize;
					aY=(y+MyScroll.PosY-MyPaintImageLocation.Y)/MyZoomSize;
					
					// The band is 10 screen pixels converted to image pixels, plus one: zoom 1
					// gives 11, zoom 4 gives 10/4+1 = 3, and zoom 20 gives 1. Bands lie just
					// outside the rectangle, and corners are where an outside column meets an
					// outside row.
					int aR=10/MyZoomSize+1; //크기 조정 영역 두께
					// The left column is tested first, then the middle column for the top and
					// bottom edges, then the right column. Each hit returns a handle code from 8
					// to 15 with the current frame as ItemIndex.
					if( aX>=MySelectRect.X-aR && aX<MySelectRect.X )
					{
						if( aY>=MySelectRect.Y-aR && aY<MySelectRect.Y )
						{
							ItemIndex=MyAnimationFrameIndex;
							return 12; //왼쪽 상단
						}
						if( aY>=MySelectRect.Y && aY<MySelectRect.Bottom )
						{
							ItemIndex=MyAnimationFrameIndex;
							return 8; //왼쪽
						}
						if( aY>=MySelectRect.Bottom && aY<MySelectRect.Bottom+aR )
						{
							ItemIndex=MyAnimationFrameIndex;
							return 13; //왼쪽 하단
						}
					}

					if( aX>=MySelectRect.X && aX<MySelectRect.Right )
					{
						if( aY>=MySelectRect.Y-aR && aY<MySelectRect.Y )
						{
							ItemIndex=MyAnimationFrameIndex;
							return 9; //위쪽
						}
						if( aY>=MySelectRect.Bottom && aY<MySelectRect.Bottom+aR )
						{
							ItemIndex=MyAnimationFrameIndex;
							return 11; //아래쪽
						}
					}

					if( aX>=MySelectRect.Right && aX<MySelectRect.Right+aR )
					{
						if( aY>=MySelectRect.Y-aR && aY<MySelectRect.Y )
						{
							ItemIndex=MyAnimationFrameIndex;
							return 14; //오른쪽 상단
						}
						if( aY>=MySelectRect.Y && aY<MySelectRect.Bottom )
						{
							ItemIndex=MyAnimationFrameIndex;
							return 10; //오른쪽
						}
						if( aY>=MySelectRect.Bottom && aY<MySelectRect.Bottom+aR )
						{
							ItemIndex=MyAnimationFrameIndex;
							return 15; //오른쪽 하단
						}
					}

					// Handles are tested before move points, so a move point lying inside a handle
					// band is reported as the handle.
					if( MyZoomSize>1 ) //확대 비율이 1픽셀을 초과하면 이동 위치 점 검사
					{
						int aStart=MyAnimationFrameBegin;
						int aEnd=MyAnimationFrameBegin+MyAnimationFrameCount;
						while( aStart<aEnd )
						{
							Point aPoint=MyAnimationMoveList[aStart++]; //프레임 이동 위치
							if( aX!=aPoint.X || aY!=aPoint.Y ) continue;

							ItemIndex=aStart-1; //선택한 프레임
							return 7;
						}
					}

					//2013/09/04 변경됨
					if( aX<MySelectRect.X || aX>=MySelectRect.Right ||
						aY<MySelectRect.Y || aY>=MySelectRect.Bottom ) break; // 적중하지 않음

					ItemIndex=MyAnimationFrameIndex;
					return 7; //선택 영역 안
				// This mode reacts only to move points; anywhere else it falls through to the
				// canvas code 1.
				case 5:
					aX=(x+MyScroll.PosX-MyPaintImageLocation.X)/MyZoomSize;
					aY=(y+MyScroll.PosY-MyPaintImageLocation.Y)/MyZoomSize;

					if( MyZoomSize>1 ) //확대 비율이 1픽셀을 초과하면 이동 위치 점 검사
					{
						int aStart=MyAnimationFrameBegin;
						int aEnd=MyAnimationFrameBegin+MyAnimationFrameCount;
						while( aStart<aEnd )
						{
							Point aPoint=MyAnimationMoveList[aStart++]; //프레임 이동 위치
							if( aX!=aPoint.X || aY!=aPoint.Y ) continue;

							ItemIndex=aStart-1; //선택한 프레임
							return 7;
						}
					}
					break;

				default:
					break;
				}
			}

			// Every unmatched position, including empty canvas and image areas outside any tool
			// target, reports 1.
			return 1;
		}

		/// <summary>
		/// Converts the mouse to an image pixel with the same formula as the hit test and stores
		/// it. The display location is that pixel's top-left in zoomed image space, without scroll
		/// or image origin. Returns true only when the pixel changed, so callers repaint once per
		/// pixel rather than once per mouse event.
		/// </summary>
		bool MouseMoveAnimationCursorLocation()
		{
			//커서 위치 계산
			int aZoomSize=MyZoomSize;
			//마우스 위치 좌표
			int x=( MyMouseLocation.X-MyPaintImageLocation.X+
				MyScroll.PosX )/aZoomSize;
			int y=( MyMouseLocation.Y-MyPaintImageLocation.Y+
				MyScroll.PosY )/aZoomSize;
			if( MyCursorLocation.X==x && MyCursorLocation.Y==y ) return false;

			//설정.
			MyCursorLocation.X=x;
			MyCursorLocation.Y=y;

			//표시 좌표 계산
			MyCursorDisplayLocation.X=x*aZoomSize;
			MyCursorDisplayLocation.Y=y*aZoomSize;
			return true;
		}

		/// <summary>
		/// When the hover pair is unchanged, Activated decides the path. False updates only the
		/// drawn coordinate cursor. True hides the tip and resets the cursor to default without
		/// repainting.
		/// </summary>
		void MouseMoveAnimation( bool Activated )
		{
			int aItemIndex=-1;
			int aIndex=GetAnimationHoverIndex( ref aItemIndex );

			// Both values must match, so moving from one image group to another under code 1
			// counts as a change and reruns the switch below.
			if( MyHoverIndex==aIndex && MyAnimationHoverIndex==aItemIndex ) // 같은 색인
			{
				if( Activated==false)
				{
					//커서 위치 표시 업데이트
					if( aIndex==1 )
					{
						// The per-pixel update runs only under the same conditions in which case 1
						// below switched the drawn cursor on.
						if( MyAnimationToolIndex!=1 ) return;
						if( MyAnimationProjectImage==null || MyShowSelect==true ) return;

						if( MouseMoveAnimationCursorLocation()==true )
						{
							SetInfoLocation( MyCursorLocation.X, MyCursorLocation.Y );
							UpdatePaint( false ); //위치 정보 갱신
						}
					}
					return;
				}

				TDTipWindow.HideTip();

				MyDevice.Cursor=Cursors.Default;

				return;
			}

			TDTipWindow.HideTip();

			// The drawn cursor and the location readout are cleared on every hover change and
			// switched back on only by the coordinate-tool branch.
			MyShowCursor=false; //마우스 위치
			MyShowInfoLocation=false;

			MyHoverIndex=aIndex;
			MyAnimationHoverIndex=aItemIndex;
			switch( aIndex )
			{
			case 0:
				MyDevice.Cursor=Cursors.Default;
				break;
			case 1: //캔버스 색인
				int aToolIndex=MyAnimationToolIndex;
				switch( aToolIndex )
				{
				case 0:
					MyDevice.Cursor=Cursors.Default;
					break;
				case 1: //좌표 도구
					if( MyAnimationProjectImage==null || MyShowSelect==true )
					{
						MyDevice.Cursor=Cursors.Default;
						break;
					}
						
					MyDevice.Cursor=TDSymbolCursors.Hide; //커서 직접 그리기
					MyShowCursor=true; //마우스 위치
					MyShowInfoLocation=true;

					// Setting X to Int32.MinValue makes the call below see a change, so the
					// display location is filled in before the readout is set.
					MyCursorLocation.X=Int32.MinValue; //위치 강제 갱신
					MouseMoveAnimationCursorLocation();

					SetInfoLocation( MyCursorLocation.X, MyCursorLocation.Y );
					break;
				case 2: //이미지 도구
					// In image-select mode the hand appears only when the hit test found an image
					// group, reported through aItemIndex.
					if( MyAnimationImageToolIndex==0 )
						MyDevice.Cursor=( aItemIndex==-1 ) ? Cursors.Default : Cursors.Hand;
					else MyDevice.Cursor=Cursors.Default;

					break;
				case 3:
					MyDevice.Cursor=Cursors.Default;
					break;
				}
				break;
			case 2: //복사 이미지 색인
				ShowAnimationToolTip( null, 0 );
				break;
			// Codes 3 to 6 get the text cursor. Codes 5 and 6 show their tip only for tools 1 and
			// 2, with a different tip number for each tool.
			case 3:
				MyDevice.Cursor=Cursors.IBeam;
				ShowFieldToolTip( null, 0, 39 );
				break;
			case 4:
				MyDevice.Cursor=Cursors.IBeam;
				ShowFieldToolTip( null, 1, 40 );
				break;
			case 5:
				MyDevice.Cursor=Cursors.IBeam;

				//2013/09/06
				switch( MyAnimationToolIndex )
				{
				case 3:
					break;
				case 1: //좌표 도구
					ShowFieldToolTip( null, 2, 41 );
					break;
				case 2: //이미지 도구
					ShowFieldToolTip( null, 0, 41 );
					break;
				}
				break;
			case 6:
				MyDevice.Cursor=Cursors.IBeam;

				//2013/09/06
				switch( MyAnimationToolIndex )
				{
				case 3:
					break;
				case 1: //좌표 도구
					ShowFieldToolTip( null, 3, 42 );
					break;
				case 2: //이미지 도구
					ShowFieldToolTip( null, 1, 42 );
					break;
				}
				break;
			case 7:
				switch( MyAnimationToolIndex )
				{
				case 3:
					break;
				case 1: //좌표 도구
					MyDevice.Cursor=Cursors.SizeAll;
					break;
				case 2: //이미지 도구
					int aToolImageIndex=MyAnimationImageToolIndex;
					switch( aToolImageIndex )
					{
					case 2: //선택 영역 이동
						MyDevice.Cursor=Cursors.SizeAll;
						break;
					case 3:
						// In frame-move and resize modes, the current frame's move point or the
						// selection interior, which also reports the current frame, shows the move
						// cursor. Another frame's point shows the hand.
						if( MyAnimationFrameIndex==aItemIndex )
						{
							//현재 프레임은 이동 커서를 표시합니다.
							MyDevice.Cursor=Cursors.SizeAll;
						}
						else
						{
							MyDevice.Cursor=Cursors.Hand;
						}
						break;
					case 4:
						if( MyAnimationFrameIndex==aItemIndex )
						{
							//현재 프레임은 이동 커서를 표시합니다.
							MyDevice.Cursor=Cursors.SizeAll;
						}
						else
						{
							MyDevice.Cursor=Cursors.Hand;
						}
						break;
					case 5:
						// In mode 5, code 7 comes only from a move point, and the hand is shown
						// even for the current frame.
						MyDevice.Cursor=Cursors.Hand;
						break;
					}

					break;
				}
				break;
			// Codes 8 to 15 are the resize handles. Edges get one-axis cursors. Top-left and
			// bottom-right corners get NWSE, and bottom-left and top-right get NESW.
			case 8:
				MyDevice.Cursor=Cursors.SizeWE; //왼쪽
				break;
			case 9:
				MyDevice.Cursor=Cursors.SizeNS; //위쪽
				break;
			case 10:
				MyDevice.Cursor=Cursors.SizeWE; //오른쪽
				break;
			case 11:
				MyDevice.Cursor=Cursors.SizeNS; //아래쪽
				break;
			case 12:
				MyDevice.Cursor=Cursors.SizeNWSE; //왼쪽 상단
				break;
			case 13:
				MyDevice.Cursor=Cursors.SizeNESW; //왼쪽 하단
				break;
			case 14:
				MyDevice.Cursor=Cursors.SizeNESW; //오른쪽 상단
				break;
			case 15:
				MyDevice.Cursor=Cursors.SizeNWSE; //오른쪽 하단
				break;
			case 16:
				ShowAnimationToolTip( null, 1 ); //풍선 도움말 정보
				break;
			case 17:
				ShowAnimationToolTip( null, 2 );
				break;
			case 18:
				ShowAnimationToolTip( null, 3 );
				break;
			case 19:
				ShowAnimationToolTip( null, 4 );
				break;
			case 20:
				ShowAnimationToolTip( null, 11 );
				break;
			case 21:
				ShowAnimationToolTip( null, 12 );
				break;
			case 22:
				ShowAnimationToolTip( null, 13 );
				break;
			case 23:
				// Codes 23 and 24 pick a different tip for the image tool than for the other
				// tools.
				switch( MyAnimationToolIndex ) //2013/09/06
				{
				case 2: //이미지 도구
					ShowAnimationToolTip( null, 11 );
					break;
				default:
					ShowAnimationToolTip( null, 14 );
					break;
				}
				break;
			case 24:
				switch( MyAnimationToolIndex ) //2013/09/06
				{
				case 2: //이미지 도구
					ShowAnimationToolTip( null, 12 );
					break;
				default:
					ShowAnimationToolTip( null, 15 );
					break;
				}
				break;
			case 25:
				ShowAnimationToolTip( null, 11 );
				break;
			case 26:
				ShowAnimationToolTip( null, 12 );
				break;
			case 27:
				ShowAnimationToolTip( null, 13 );
				break;
			case 28:
				ShowAnimationToolTip( null, 14 );
				break;
			case 29:
				// Position tips are given the cursor to show: IBeam for codes 29 to 33, and Hand
				// for 34, 35 and 38.
				ShowAnimationPositionTip( null, Cursors.IBeam, 0 );
				break;
			case 30:
				ShowAnimationPositionTip( null, Cursors.IBeam, 1 );
				break;
			case 31:
				ShowAnimationPositionTip( null, Cursors.IBeam, 2 );
				break;

			//2013/09/06
			case 32:
				// Codes 32 and 33 show a tip only in image-tool modes 2 to 5 and 2 to 4
				// respectively; in any other mode they show nothing.
				switch( MyAnimationImageToolIndex )
				{
				case 2:
					ShowAnimationPositionTip( null, Cursors.IBeam, 3 );
					break;
				case 3:
					ShowAnimationPositionTip( null, Cursors.IBeam, 3 );
					break;
				case 4:
					ShowAnimationPositionTip( null, Cursors.IBeam, 3 );
					break;
				case 5:
					ShowAnimationPositionTip( null, Cursors.IBeam, 3 );
					break;
				}
				break;
			case 33:
				switch( MyAnimationImageToolIndex )
				{
				case 2:
					ShowAnimationPositionTip( null, Cursors.IBeam, 4 );
					break;
				case 3:
					ShowAnimationPositionTip( null, Cursors.IBeam, 4 );
					break;
				case 4:
					ShowAnimationPositionTip( null, Cursors.IBeam, 4 );
					break;
				}
				break;
			case 34:
				ShowAnimationPositionTip( null, Cursors.Hand, 5 );
				break;
			case 35:
				ShowAnimationPositionTip( null, Cursors.Hand, 6 );
				break;
			case 36:
				// Code 36 sets only a vertical split cursor and code 37 only the default one;
				// neither shows a tip.
				MyDevice.Cursor=Cursors.VSplit;
				break;
			case 37: //2013/09/06 추가
				MyDevice.Cursor=Cursors.Default;
				break;
			case 38:
				ShowAnimationPositionTip( null, Cursors.Hand, 9 );
				break;

			case 39:
				ShowAnimationToolTip( null, 5 );
				break;
			case 40:
				ShowAnimationToolTip( null, 6 );
				break;
			case 41:
				ShowAnimationToolTip( null, 7 );
				break;
			case 42:
				ShowAnimationToolTip( null, 8 );
				break;
			case 43:
				ShowAnimationToolTip( null, 9 );
				break;
			case 44:
				ShowAnimationToolTip( null, 10 );
				break;
			case 45:
				ShowAnimationToolTip( null, 13 );
				break;
			case 46:
				ShowAnimationToolTip( null, 14 );
				break;
			case 47:
				ShowAnimationToolTip( null, 15 );
				break;
			case 48:
				ShowAnimationToolTip( null, 16 );
				break;
			case 49:
				ShowAnimationToolTip( null, 13 );
				break;
			case 50:
				ShowAnimationToolTip( null, 14 );
				break;
			case 51:
				ShowAnimationToolTip( null, 15 );
				break;
			case 52:
				ShowAnimationToolTip( null, 16 );
				break;
			case 53:
				ShowAnimationToolTip( null, 13 );
				break;
			case 54:
				ShowAnimationToolTip( null, 14 );
				break;
			case 55:
				ShowAnimationToolTip( null, 15 );
				break;
			case 56:
				ShowAnimationToolTip( null, 16 );
				break;
			case 57:
				ShowAnimationToolTip( null, 17 );
				break;
			case 58:
				ShowAnimationToolTip( null, 13 );
				break;
			case 59:
				ShowAnimationToolTip( null, 14 );
				break;
			case 60:
				ShowAnimationToolTip( null, 15 );
				break;
			case 61:
				ShowAnimationToolTip( null, 16 );
				break;
			case 62:
				ShowAnimationToolTip( null, 17 );
				break;
			case 63:
				ShowAnimationToolTip( null, 18 );
				break;
			case 64:
				ShowAnimationToolTip( null, 19 );
				break;
			case 65:
				ShowAnimationToolTip( null, 20 );
				break;
			case 66:
				ShowAnimationToolTip( null, 21 );
				break;
			case 67:
				ShowAnimationToolTip( null, 13 );
				break;
			case 68:
				ShowAnimationToolTip( null, 14 );
				break;
			case 69:
				ShowAnimationToolTip( null, 15 );
				break;
			case 70:
				ShowAnimationToolTip( null, 16 );
				break;
			case 71:
				ShowAnimationToolTip( null, 17 );
				break;
			case 72:
				ShowAnimationToolTip( null, 18 );
				break;
			case 73:
				ShowAnimationToolTip( null, 19 );
				break;
			case 74:
				ShowAnimationToolTip( null, 20 );
				break;
			case 75:
				ShowAnimationToolTip( null, 13 );
				break;
			case 76:
				ShowAnimationToolTip( null, 16 );
				break;
			case 77:
				ShowAnimationToolTip( null, 17 );
				break;
			}

			// Every path reaching here has changed the hover pair, so this one repaint covers all
			// cases of the switch.
			UpdatePaint( true ); //화살표 모양 변경
		}
		
		void MouseLeaveAnimation()
		{
			MyShowCursor=false;
			MyShowInfoLocation=false;
			TDTipWindow.HideTip();

			// Resetting to 0 and -1 makes the next MouseMoveAnimation treat any hovered target as
			// a change, unless the pointer again lands on nothing.
			MyHoverIndex=0;
			MyAnimationHoverIndex=-1;

			UpdatePaint( true ); //마우스 위치 제거
		}
	}
}
