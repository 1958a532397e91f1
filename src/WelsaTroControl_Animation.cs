/*
 * Runs the animation mode of the control: it swaps the painted image between the animation project
 * image and the paint item's image, plays a timer-driven preview with per-group sounds, and lays
 * out hit fields around a selection rectangle. A value editor is opened by OpenAnimationValue, and
 * its result comes back through UpdateAnimationValue. That method dispatches on MyInfoValueIndex
 * to clamp and apply a change to the selection, the frame range or a per-frame image transform.
 * The image edits write points into the selected groups' animation memory, reload MySelectRect for
 * the current frame, redraw, flag MyPaintItem and repaint. MyAnimationMoveList holds one centre
 * point per frame, which the position edits read and keep current.
 */
using System;
using System.Drawing;
using System.Media;
using System.Windows.Forms;

using TDMedia;
using TDMediaPlayer;
using TDDraw;
using TDDrawUser;

namespace WelsaTro {
	public partial class WelsaTroControl : TDDrawControl {
		#region Animation

		// Make Animation Field

		void MakeAnimationFieldSelectRect() {

			// Builds thirteen fields: slots 0–3 are info fields in the bottom row, 4 covers the
			// selection itself, 5–8 are edge handles and 9–12 are corner handles. The integer
			// after the three flags runs from 3 to 15 in slot order.
			MyFieldArray = new TDField[ 13 ];
			// The bottom row starts one button width plus horizontal padding from the left. It
			// sits just above the bottom padding.
			int ButtonWidth = MyButtonSize.Width + MyFieldPadding.Horizontal;
			int FieldY = MyHeight - MyButtonSize.Height - MyFieldPadding.Bottom;
			int FieldHeight = MyInfoFieldHeight;

			int FieldX;

			FieldX = ButtonWidth;
			MyFieldArray[ 0 ] = new TDField( true, true, false, 3, FieldX, FieldY, MyInfoFieldWidths[ 0 ], FieldHeight );

			// Fields 0 and 1 are 5 px apart, and the pair is separated from fields 2 and 3 by the
			// horizontal padding. For example, with a first width of 40, field 1 starts at
			// ButtonWidth + 45.
			FieldX += MyInfoFieldWidths[ 0 ] + 5;
			MyFieldArray[ 1 ] = new TDField( true, true, false, 4, FieldX, FieldY, MyInfoFieldWidths[ 1 ], FieldHeight );

			FieldX += MyInfoFieldWidths[ 1 ] + MyFieldPadding.Horizontal;
			MyFieldArray[ 2 ] = new TDField( true, true, false, 5, FieldX, FieldY, MyInfoFieldWidths[ 2 ], FieldHeight );

			FieldX += MyInfoFieldWidths[ 2 ] + 5;
			MyFieldArray[ 3 ] = new TDField( true, true, false, 6, FieldX, FieldY, MyInfoFieldWidths[ 3 ], FieldHeight );

			// Main

			int x = MySelectRect.X * MyZoomSize + MyPaintImageLocation.X;
			// MySelectRect is in image pixels, so it is scaled by the zoom and offset by the image
			// location to get screen coordinates. For example, X 10 at zoom 4 with image location
			// X 100 gives a screen X of 140.
			int y = MySelectRect.Y * MyZoomSize + MyPaintImageLocation.Y;
			int w = MySelectRect.Width * MyZoomSize;
			int h = MySelectRect.Height * MyZoomSize;
			
			MyFieldArray[ 4 ] = new TDField( true, true, false, 7, x, y, w, h );

			// Side
			
			int l = 15;

			// The edge handles are 15 px strips lying outside the left, top, right and bottom
			// edges, so they never overlap field 4.
			MyFieldArray[ 5 ] = new TDField( true, true, false, 8, x - l, y, l, h );
			MyFieldArray[ 6 ] = new TDField( true, true, false, 9, x, y - l, w, l );
			MyFieldArray[ 7 ] = new TDField( true, true, false, 10, x + w, y, l, h );
			MyFieldArray[ 8 ] = new TDField( true, true, false, 11, x, y + h, w, l );

			// Corner

			MyFieldArray[ 9 ] = new TDField( true, true, false, 12, x - l, y - l, l, l );
			// The corners are 15×15 squares outside the top-left (9), bottom-left (10), top-right
			// (11) and bottom-right (12) corners.
			MyFieldArray[ 10 ] = new TDField( true, true, false, 13, x - l, y + h, l, l );
			MyFieldArray[ 11 ] = new TDField( true, true, false, 14, x + w, y - l, l, l );
			MyFieldArray[ 12 ] = new TDField( true, true, false, 15, x + w, y + h, l, l );
		}

		/// <summary>
		/// Acts only under tool index 1 when a project image exists. The painted image and the
		/// surface clip switch to the project image; RemoveAnimation and HideAnimationSelect switch
		/// them back.
		/// </summary>
		void DisplayAnimation() {
			if ( MyAnimationToolIndex != 1 ) { return; }

			if ( MyAnimationProjectImage == null ) { return; }

			MyPaintImage = MyAnimationProjectImage;
			MyPaintSurface.SetClip( MyAnimationProjectImage );
			MyPaintImageRect = new Rectangle( 0, 0, MyAnimationProjectImage.Width, MyAnimationProjectImage.Height );
		}

		void RemoveAnimation() {
			// A running preview has its sound stopped and field 12's symbol reset to 30, the same
			// steps StopAnimation takes.
			if ( MyAnimationTimer.Enabled ) {
				MyAnimationMain.StopSoundPlayer();
				MyAnimationTimer.Enabled = false;
				MyAnimationFieldArray[ 12 ].Symbol = 30;
			}

			if ( MyShowSelect ) {
				MyShowSelect = false;
				MyShowInfoRect = false;
				MyFieldArray = null;
			}

			// The object casts force a reference comparison, so the paint item's image is restored
			// only when the project image itself is the one being painted.
			if ( MyAnimationToolIndex == 1 && MyPaintItem != null && MyPaintImage != null && (object)MyPaintImage == (object)MyAnimationProjectImage ) {
				MyPaintImage = MyPaintItem.Image;
				MyPaintSurface.SetClip( MyPaintImage );
				MyPaintImageRect = new Rectangle( 0, 0, MyPaintImage.Width, MyPaintImage.Height );
				DrawAnimationImage();
				// The scroll is reset because the restored image can differ in size from the
				// project image.
				MyScroll.PosX = 0;
				MyScroll.PosY = 0;
			}

			if ( MyAnimationPositionImage != null ){
				// The position image is released before its reference is dropped.
				MyAnimationPositionImage.Release();
				MyAnimationPositionImage = null;
			}
		}

		void RemoveAnimationSelect() {
			if ( !MyShowSelect ) { return; }

			MyShowSelect = false;
			MyShowInfoRect = false;
			MyFieldArray = null;
		}

		bool RemoveAnimationSelectItem( TDAnimationImageGroup Item ) {
			// Returns the group's own Select flag and reads nothing else.
			return Item.Select;
		}


// Animation

		void StartAnimation() {
			// Each visible sound group is started at the current frame before the timer is
			// enabled. The interval is Tick × 15 ms, so a Tick of 2 gives 30 ms.
			StartAnimationSound();

			MyAnimationTimer.Interval = MyAnimationMain.Tick * 15;
			MyAnimationTimer.Enabled = true;

			// Field 12 shows symbol 36 while playing; StopAnimation and RemoveAnimation set it
			// back to 30.
			MyAnimationFieldArray[ 12 ].Symbol = 36;
		}

		bool StopAnimation() {
			// Returns true only when it actually stopped a running timer, which lets callers tell
			// whether a preview was playing.
			if ( !MyAnimationTimer.Enabled ) { return false; }

			MyAnimationTimer.Enabled = false;
			MyAnimationFieldArray[ 12 ].Symbol = 30;

			MyAnimationMain.StopSoundPlayer();

			return true;
		}

		void StartAnimationSound() {
			int Index = MyAnimationFrameIndex;
			long LoopTick = MyAnimationMain.Tick;
			long SoundTick;

			foreach ( TDAnimationSoundGroup g in MyAnimationMain.SoundGroupList ) {
				if ( g.Visible ) {
					// A frame value of 0 plays from the player's current position, and a positive
					// value seeks first. A negative value leaves the group silent.
					SoundTick = g.Memory.GetValue( Index );

					if ( SoundTick == 0 ) {
						g.Player.Play();

					} else if( SoundTick > 0 ) {
						// The position is computed in TimeSpan ticks. A value of 4 with a Tick of
						// 2 gives 4 × 15 × 10000 × 2 = 1,200,000 ticks, which is 120 ms.
						g.Player.Position = SoundTick * 15 * TimeSpan.TicksPerMillisecond * LoopTick;
						g.Player.Play();

					}
				}
			}
		}

		void PlayAnimationSound() {
			int Index = MyAnimationFrameIndex;
			long SoundTick;

			foreach ( TDAnimationSoundGroup g in MyAnimationMain.SoundGroupList ) {
				if ( g.Visible ) {
					// Only groups whose value at the current frame is exactly 0 are stopped and
					// played again. All other groups are left as they are.
					SoundTick = g.Memory.GetValue( Index );

					if ( SoundTick == 0 ) {
						g.Player.Stop();
						g.Player.Play();
					}
				}
			}
		}



		// Animation Show

		void ShowAnimationPlay() {
			MyShowAnimationPosition = true;
			MyShowAnimationTime = false;

			MyAnimationFieldArray[ 1 ].Select = true;
					
// Tool

			int FieldY = MyClipboardButtonSize.Width + MyFieldPadding.Horizontal;

			// SetAnimationButtonField returns the next Y, so the calls chain. The +10 adds a gap
			// before slots 12 and 14.
			FieldY = SetAnimationButtonField( FieldY, 11, 20, 45, 107 );
			FieldY = SetAnimationButtonField( FieldY + 10, 12, 21, 30, 108 );
			FieldY = SetAnimationButtonField( FieldY, 13, 22, 37, 109 );
			FieldY = SetAnimationButtonField( FieldY + 10, 14, 23, 38, 110 );
			FieldY = SetAnimationButtonField( FieldY, 15, 24, 39, 111 );
		}

		void ShowAnimationSelect() {
			MyShowAnimationPosition = false;
			MyShowAnimationTime = false;

			MyAnimationFieldArray[ 2 ].Select = true;

// Button

			if ( MyAnimationProjectImage == null ) {

				// Without a project image, slots 11–21 are hidden and the method returns before
				// the painted image is touched.
				for ( int i = 11;i < 22;i++ ) {
					MyAnimationFieldArray[ i ].Visible = false;
				}

				return;
			}

// Tool

			int FieldY = MyClipboardButtonSize.Width + MyFieldPadding.Horizontal;

			FieldY = SetAnimationButtonField( FieldY, 11, 25, 43, 112 );
			FieldY = SetAnimationButtonField( FieldY + 10, 12, 26, 17, 113 );
			FieldY = SetAnimationButtonField( FieldY, 13, 27, 10, 114 );
			FieldY = SetAnimationButtonField( FieldY, 14, 28, 18, 115 );

			// The painted image and clip switch to the project image, OnResize recomputes the
			// layout for its size, and the scroll returns to the origin.
			MyPaintImage = MyAnimationProjectImage;
			MyPaintSurface.SetClip( MyAnimationProjectImage );
			MyPaintImageRect = new Rectangle( 0, 0, MyAnimationProjectImage.Width, MyAnimationProjectImage.Height );
			OnResize();
			MyScroll.PosX = 0;
			MyScroll.PosY = 0;
		}

		void ShowAnimationImage() {
			MyShowAnimationPosition = true;
			MyShowAnimationTime = false;

			MyAnimationFieldArray[ 3 ].Select = true;

// Button

			int FieldY = MyClipboardButtonSize.Width + MyFieldPadding.Horizontal;

			FieldY = SetAnimationButtonField( FieldY, 11, 23, 38, 110 );
			FieldY = SetAnimationButtonField( FieldY, 12, 24, 39, 111 );

// Image Tool
					
			FieldY = MyClipboardButtonSize.Height + MyFieldPadding.Vertical + ( MyButtonSize.Height + 5 ) * 4;

			// The image tools in slots 5–10 start below the clipboard button, its padding and four
			// button rows of height + 5, plus 15 px.
			FieldY = SetAnimationToolField( FieldY + 15, 5, 39, 46, 123 );
			FieldY = SetAnimationToolField( FieldY, 6, 40, 47, 124 );
			FieldY = SetAnimationToolField( FieldY, 7, 41, 21, 125 );
			FieldY = SetAnimationToolField( FieldY, 8, 42, 48, 126 );
			FieldY = SetAnimationToolField( FieldY, 9, 43, 49, 127 );
			FieldY = SetAnimationToolField( FieldY, 10, 44, 50, 128 );

// Image

			if ( MyAnimationSelectList.Count == 0 ) {
				// With nothing selected, the image tool is forced to 0; otherwise the last image
				// tool index is applied again.
				SetAnimationImageToolIndex( 0 );

			} else {
				SetAnimationImageToolIndex( MyAnimationImageToolIndex );

			}

		}

		void ShowAnimationSound() {
			MyShowAnimationPosition = true;
			MyShowAnimationTime = false;
			// The sound flag is cleared first and is set again only after the buttons are laid out
			// and a sound is selected.
			MyShowAnimationSound = false;

			MyAnimationFieldArray[ 4 ].Select = true;

// Tool

			int FieldY = MyClipboardButtonSize.Width + MyFieldPadding.Horizontal;

			FieldY = SetAnimationButtonField( FieldY, 12, 21, 30, 108 );
			FieldY = SetAnimationButtonField( FieldY, 13, 22, 37, 109 );
			FieldY = SetAnimationButtonField( FieldY + 10, 14, 23, 38, 110 );
			FieldY = SetAnimationButtonField( FieldY, 15, 24, 39, 111 );
			// Slots 16 and 17 take their symbol values from the named apply and remove constants
			// rather than literals.
			FieldY = SetAnimationButtonField( FieldY + 10, 16, AnimationIndex_SoundButtonApply, 17, 160 );
			FieldY = SetAnimationButtonField( FieldY, 17, AnimationIndex_SoundButtonRemove, 18, 161 );
					
			
			if ( MyAnimationSelectSound == null ) { return; }

			MyShowAnimationSound = true;
		
			DrawAnimationPositionImage();
		}

// Animation Hide

		void HideAnimationPlay() {
			StopAnimation();
			MyShowAnimationTime = false;
			// Dropping the time array together with the flag means the position image is redrawn
			// without time data.
			MyAnimationTimeArray = null;
			DrawAnimationPositionImage();
		}

		void HideAnimationSelect() {
			// Mirrors ShowAnimationSelect's early return: without a project image, the painted
			// image was never swapped, so there is nothing to restore.
			if ( MyAnimationProjectImage == null ) { return; }

			RemoveAnimationSelect();

			MyPaintImage = MyPaintItem.Image;
			MyPaintSurface.SetClip( MyPaintImage );
			MyPaintImageRect = new Rectangle( 0, 0, MyPaintImage.Width, MyPaintImage.Height );
			OnResize();
			DrawAnimationImage();
			MyScroll.PosX = 0;
			MyScroll.PosY = 0;
		}

		void HideAnimationImage() {
			MyShowAnimationStep = false;
			// Clears the step display and every stored per-frame centre point.
			MyAnimationMoveList.Clear();
		}

		void HideAnimationSound() {
			StopAnimation();
			MyShowAnimationSound = false;
			DrawAnimationPositionImage();
		}

		// Animation Value

		void OpenAnimationValue( int FieldIndex, int Index, int Value, int ValueMin, int ValueMax ) {
			StopAnimation();

			TDField f = MyAnimationPositionFieldArray[ FieldIndex ];
			// MyInfoValueIndex records which value is being edited, so that UpdateAnimationValue
			// can route the result later.
			MyInfoValueIndex = Index;

			MyChildList.Add( MyInfoValue );
			MyInfoValue.Message( TDDrawMessage.Setup, MyDevice );

			TDClipRectangle ClipRect = new TDClipRectangle( MyDisplayRect.X, MyDisplayRect.Y, MyDisplayRect.Width, MyDisplayRect.Height );
			// The editor is placed over position field FieldIndex with the info field height,
			// clipped to the display rectangle.
			MyInfoValue.Message( TDDrawMessage.Size, ClipRect.GetRect( f.PosX, f.PosY, f.Width, MyInfoFieldHeight ) );
			MyInfoValue.SetValue( true, false, false, TypeCode.Int32,
									Value, ValueMin, ValueMax, null, null );
			// While a mouse button is held, focus is given the stored mouse event arguments.
			if ( MyMouseButton == MouseButtons.None ) {
				MyInfoValue.SetFocus();
			} else {
				MyInfoValue.SetFocus( MyMouseEventArgs );
			}

			UpdatePaint( true );
		}

		// Animation Position Value

		void UpdateAnimationValuePosX( int Value ) {
			// X can run from -Width, where the selection lies fully left of the image, to the
			// image width. For example, with width 20 and image width 100, -30 becomes -20 and 120
			// becomes 100.
			if ( Value < -MySelectRect.Width ) {
				Value = -MySelectRect.Width;
			}

			if ( Value > MyAnimationProjectImage.Width ) {
				Value = MyAnimationProjectImage.Width;
			}

			// An unchanged value returns early, so the fields are not rebuilt and no repaint
			// happens.
			if ( MySelectRect.X == Value ) { return; }

			MySelectRect.X = Value;
			SetInfoRect( MySelectRect );

			// The handle fields are screen coordinates derived from MySelectRect, so they must be
			// rebuilt after every change.
			MakeAnimationFieldSelectRect();

			UpdatePaint( false );
		}

		void UpdateAnimationValuePosY( int Value ) {
			if ( Value < -MySelectRect.Height ) {
				Value = -MySelectRect.Height;
			}

			if ( Value > MyAnimationProjectImage.Height ) {
				Value = MyAnimationProjectImage.Height;
			}

			if ( MySelectRect.Y == Value ) { return; }

			MySelectRect.Y = Value;
			SetInfoRect( MySelectRect );

			MakeAnimationFieldSelectRect();

			UpdatePaint( false );
		}

		void UpdateAnimationValueWidth( int Value ) {
			// Width is kept between 1 and the image width; 0 becomes 1.
			if ( Value < 1 ) {
				Value = 1;
			}

			if ( Value > MyAnimationProjectImage.Width ) {
				Value = MyAnimationProjectImage.Width;
			}

			if ( MySelectRect.Width == Value ) { return; }

			MySelectRect.Width = Value;
			SetInfoRect( MySelectRect );

			MakeAnimationFieldSelectRect();

			UpdatePaint( false );
		}

		void UpdateAnimationValueHeight( int Value ) {
			if ( Value < 1 ) {
				Value = 1;
			}

			if ( Value > MyAnimationProjectImage.Height ) {
				Value = MyAnimationProjectImage.Height;
			}

			if ( MySelectRect.Height == Value ) { return; }

			MySelectRect.Height = Value;
			SetInfoRect( MySelectRect );

			MakeAnimationFieldSelectRect();

			UpdatePaint( false );
		}

		// Animation Play Value

		void UpdateAnimationValueIndex( int Value ) {
			// The frame index stays within the visible window [FrameBegin, FrameBegin + FrameCount
			// − 1]. For example, with begin 10 and count 5, a value of 20 becomes 14.
			if ( Value < MyAnimationFrameBegin ) {
				Value = MyAnimationFrameBegin;
			}

			if ( Value >= MyAnimationFrameBegin + MyAnimationFrameCount ) {
				Value = MyAnimationFrameBegin + MyAnimationFrameCount - 1;
			}

			MyAnimationFrameIndex = Value;
			UpdateAnimationPosition();

			DrawAnimationImage();

			UpdatePaint( false );
		}

		void UpdateAnimationValueBegin( int Value ) {
			// Begin is only capped at Frames − 1. If it reaches the end index, the end is pushed
			// to begin + 1 so the range keeps at least one frame: with end 5, a value of 7 sets
			// end to 8.
			if ( Value >= MyAnimationMain.Frames ) {
				Value = MyAnimationMain.Frames - 1;
			}

			if ( Value >= MyAnimationEndIndex ) {
				MyAnimationEndIndex = Value + 1;
				SetAnimationEndField();
			}

			MyAnimationBeginIndex = Value;
			SetAnimationBeginField();

			// With zoom on, the visible frame window follows begin and end, and the current frame
			// is pulled back inside it.
			if ( UseAnimationZoom ) {
				MyAnimationFrameBegin = MyAnimationBeginIndex;
				MyAnimationFrameCount = MyAnimationEndIndex - MyAnimationBeginIndex;

				if ( MyAnimationFrameIndex < MyAnimationFrameBegin ) {
					MyAnimationFrameIndex = MyAnimationBeginIndex;
				}

				if ( MyAnimationFrameIndex >= MyAnimationFrameBegin + MyAnimationFrameCount ) {
					MyAnimationFrameIndex = MyAnimationFrameBegin + MyAnimationFrameCount - 1;
				}

				SetAnimationFrameWidth();

				UpdateAnimationPosition();
				DrawAnimationImage();
			}

			UpdatePaint( false );
		}

		void UpdateAnimationValueCount( int Value ) {
			// Count is kept between 1 and Frames. If it does not fit after begin, begin moves
			// back: with 100 frames and begin 90, a count of 20 moves begin to 80 and end to 100.
			if ( Value < 1 ) {
				Value = 1;
			}

			if ( Value > MyAnimationMain.Frames ) {
				Value = MyAnimationMain.Frames;
			}

			if ( Value > MyAnimationMain.Frames - MyAnimationBeginIndex ) {
				MyAnimationBeginIndex = MyAnimationMain.Frames - Value;
				SetAnimationBeginField();
			}

			MyAnimationEndIndex = MyAnimationBeginIndex + Value;
			SetAnimationEndField();
					
			if ( UseAnimationZoom ) {
				MyAnimationFrameBegin = MyAnimationBeginIndex;
				MyAnimationFrameCount = MyAnimationEndIndex - MyAnimationBeginIndex;

				if ( MyAnimationFrameIndex < MyAnimationFrameBegin ) {
					MyAnimationFrameIndex = MyAnimationBeginIndex;
				}

				if ( MyAnimationFrameIndex >= MyAnimationFrameBegin + MyAnimationFrameCount ) {
					MyAnimationFrameIndex = MyAnimationFrameBegin + MyAnimationFrameCount - 1;
				}

				SetAnimationFrameWidth();

				UpdateAnimationPosition();
				DrawAnimationImage();
			}

			UpdatePaint( false );
		}

		// Animation Image Value

		void UpdateAnimationValueImageMoveX( int Value ) {
			switch ( MyAnimationImageMoveButtonIndex ) {
				case 0:		// Single
					// Single mode moves the selection so its centre X equals Value while its
					// centre Y stays the same.
					UpdateAnimationImageMoveSingle( Value, MySelectRect.Y + MySelectRect.Height / 2 );
					break;

				case 1:		// Range
					if ( MyAnimationFrameIndex < MyAnimationBeginIndex ) {
						MyAnimationFrameIndex = MyAnimationBeginIndex;
					}

					if ( MyAnimationFrameIndex >= MyAnimationEndIndex ) {
						MyAnimationFrameIndex = MyAnimationEndIndex - 1;
					}

					// The centre Y is taken from the old rectangle before MySelectRect is reloaded
					// for the clamped frame.
					int PosY = MySelectRect.Y + MySelectRect.Height / 2;

					MySelectRect = GetAnimationSelectRect( MyAnimationFrameIndex );

					UpdateAnimationImageMoveRange( Value, PosY );
					break;
			}
		}

		void UpdateAnimationValueImageMoveY( int Value ) {
			switch ( MyAnimationImageMoveButtonIndex ) {
				case 0:		// Single
					UpdateAnimationImageMoveSingle( MySelectRect.X + MySelectRect.Width / 2, Value );
					break;

				case 1:		// Range
					if ( MyAnimationFrameIndex < MyAnimationBeginIndex ) {
						MyAnimationFrameIndex = MyAnimationBeginIndex;
					}

					if ( MyAnimationFrameIndex >= MyAnimationEndIndex ) {
						MyAnimationFrameIndex = MyAnimationEndIndex - 1;
					}

					int PosX = MySelectRect.X + MySelectRect.Width / 2;

					MySelectRect = GetAnimationSelectRect( MyAnimationFrameIndex );

					UpdateAnimationImageMoveRange( PosX, Value );
					break;
			}
		}

		void UpdateAnimationValueImagePositionX( int Value ) {

			// Modes 0–4 pick how a new centre X is spread: to this frame, to the whole range,
			// along a step, or toward the begin or end frame.
			switch ( MyAnimationImagePositionButtonIndex ) {
				case 0:		// Single
					UpdateAnimationImagePositionSingle( Value, MySelectRect.Y + MySelectRect.Height / 2 );
					break;

				case 1:		// Range
					if ( MyAnimationFrameIndex < MyAnimationBeginIndex ) {
						MyAnimationFrameIndex = MyAnimationBeginIndex;
					}

					if ( MyAnimationFrameIndex >= MyAnimationEndIndex ) {
						MyAnimationFrameIndex = MyAnimationEndIndex - 1;
					}

					UpdateAnimationImagePositionRange( Value, MySelectRect.Y + MySelectRect.Height / 2 );
					break;

				case 2:		// Step
					UpdateAnimationImagePositionStep( Value, MySelectRect.Y + MySelectRect.Height / 2 );
					break;

				case 3:		// Begin
					UpdateAnimationImagePositionBegin( Value, MySelectRect.Y + MySelectRect.Height / 2 );
					break;

				case 4:		// End
					UpdateAnimationImagePositionEnd( Value, MySelectRect.Y + MySelectRect.Height / 2 );
					break;
			}
		}

		void UpdateAnimationValueImagePositionY( int Value ) {

			switch ( MyAnimationImagePositionButtonIndex ) {
				case 0:		// Single
					UpdateAnimationImagePositionSingle( MySelectRect.X + MySelectRect.Width / 2, Value );
					break;

				case 1:		// Range
					if ( MyAnimationFrameIndex < MyAnimationBeginIndex ) {
						MyAnimationFrameIndex = MyAnimationBeginIndex;
					}

					if ( MyAnimationFrameIndex >= MyAnimationEndIndex ) {
						MyAnimationFrameIndex = MyAnimationEndIndex - 1;
					}

					UpdateAnimationImagePositionRange( MySelectRect.X + MySelectRect.Width / 2, Value );
					break;

				case 2:		// Step
					UpdateAnimationImagePositionStep( MySelectRect.X + MySelectRect.Width / 2, Value );
					break;

				case 3:		// Begin
					UpdateAnimationImagePositionBegin( MySelectRect.X + MySelectRect.Width / 2, Value );
					break;

				case 4:		// End
					UpdateAnimationImagePositionEnd( MySelectRect.X + MySelectRect.Width / 2, Value );
					break;
			}
		}

		void UpdateAnimationValueImageWidth( int Value ) {
			int Height = MySelectRect.Height;

			if ( MyUseAnimationAspectRatio ) {
				// Aspect mode derives the height from the first selected group's image, using
				// ItemWidth when HasItem is set. For an image 64 wide and 32 high, a Value of 100
				// gives a height of 50, kept between 1 and 32000.
				TDAnimationImageGroup g = MyAnimationSelectList[ 0 ];
				TDAnimationImage Image = g.ImageItem;

				int ItemWidth = Image.HasItem ? Image.ItemWidth : Image.Width;
				Height = Image.Height * Value / ItemWidth;

				if ( Height < 1 ) { Height = 1; }
				if ( Height > 32000 ) { Height = 32000; }
			}

			// The size is applied to the current frame first, then the rectangle is reloaded and
			// the mode decides how it spreads, passing 10.
			UpdateAnimationImageSizeSingle( Value, Height );
			MySelectRect = GetAnimationSelectRect( MyAnimationFrameIndex );

			DrawAnimationImage();

			switch ( MyAnimationImageSizeButtonIndex ) {
				case 0:		// Single
					UpdatePaint( false );
					break;

				case 1:		// Range
					UpdateAnimationImageSizeRange( 10 );
					break;

				case 2:		// Begin
					UpdateAnimationImageSizeBegin( 10 );
					break;

				case 3:		// End
					UpdateAnimationImageSizeEnd( 10 );
					break;
			}
		}

		void UpdateAnimationValueImageHeight( int Value ) {
			int Width = MySelectRect.Width;

			if ( MyUseAnimationAspectRatio ) {
				TDAnimationImageGroup g = MyAnimationSelectList[ 0 ];
				TDAnimationImage Image = g.ImageItem;

				int ItemWidth = Image.HasItem ? Image.ItemWidth : Image.Width;
				// Derives the width from the height the same way: with an item width of 64 and
				// height 32, a Value of 50 gives a width of 100.
				Width = ItemWidth * Value / Image.Height;

				if ( Width < 1 ) { Width = 1; }
				if ( Width > 32000 ) { Width = 32000; }
			}

			UpdateAnimationImageSizeSingle( Width, Value );
			MySelectRect = GetAnimationSelectRect( MyAnimationFrameIndex );

			// Unlike the width path, here the spread runs before DrawAnimationImage, and a repaint
			// always follows.
			switch ( MyAnimationImageSizeButtonIndex ) {
				case 1:		// Range
					UpdateAnimationImageSizeRange( 10 );
					break;

				case 2:		// Begin
					UpdateAnimationImageSizeBegin( 10 );
					break;

				case 3:		// End
					UpdateAnimationImageSizeEnd( 10 );
					break;
			}

			DrawAnimationImage();

			UpdatePaint( false );
		}

		void UpdateAnimationValueImageIndex( int Value ) {

			switch ( MyAnimationImageItemButtonIndex ) {
				case 0:		// Single
					UpdateAnimationImageItemSingle( Value );
					break;

				case 1:		// Range
					UpdateAnimationImageItemRange( Value );
					break;

				case 2:		// Begin
					UpdateAnimationImageItemBegin( Value );
					break;

				case 3:		// End
					UpdateAnimationImageItemEnd( Value );
					break;
			}
		}

		// Animation Value

		void UpdateAnimationValue( int Value ) {
			// OpenAnimationValue sets the index. Cases 0–3 edit the selection, 4–6 the playback
			// frames and 7–13 the image transforms; any other index is ignored.
			switch ( MyInfoValueIndex ) {
				case 0:
					UpdateAnimationValuePosX( Value );
					break;

				case 1:
					UpdateAnimationValuePosY( Value );
					break;

				case 2:
					UpdateAnimationValueWidth( Value );
					break;

				case 3:
					UpdateAnimationValueHeight( Value );
					break;

				case 4:
					UpdateAnimationValueIndex( Value );
					break;

				case 5:
					UpdateAnimationValueBegin( Value );
					break;

				case 6:
					UpdateAnimationValueCount( Value );
					break;

				case 7:
					UpdateAnimationValueImageMoveX( Value );
					break;

				case 8:
					UpdateAnimationValueImageMoveY( Value );
					break;

				case 9:
					UpdateAnimationValueImagePositionX( Value );
					break;

				case 10:
					UpdateAnimationValueImagePositionY( Value );
					break;

				case 11:
					UpdateAnimationValueImageWidth( Value );
					break;

				case 12:
					UpdateAnimationValueImageHeight( Value );
					break;

				case 13:
					UpdateAnimationValueImageIndex( Value );
					break;
			}
		}

		// Animation Update

		void UpdateAnimationPosition() {
			// Acts only under tool index 2. Image tools 2–5 reload the rectangle for the current
			// frame, and tool 5 also refreshes the selected item index.
			if ( MyAnimationToolIndex != 2 ) { return; }

			switch ( MyAnimationImageToolIndex ) {
				case 2:		// Move
					MySelectRect = GetAnimationSelectRect( MyAnimationFrameIndex );
					break;

				case 3:		// Position
					MySelectRect = GetAnimationSelectRect( MyAnimationFrameIndex );
					break;

				case 4:		// Size
					MySelectRect = GetAnimationSelectRect( MyAnimationFrameIndex );
					break;
			
				case 5:		// Image
					MySelectRect = GetAnimationSelectRect( MyAnimationFrameIndex );
					MyAnimationSelectItemIndex = GetAnimationItemIndex( MyAnimationFrameIndex );
					break;
			}
		}

		// Animation Image

		void UpdateAnimationImageMoveSingle( int PosX, int PosY ) {
			// The delta runs from the current rectangle's centre to the target. For example, with
			// X 10 and width 20 the centre is 20, so a PosX of 30 gives a delta of 10, added for
			// each selected group at this frame only.
			int DeltaX = PosX - MySelectRect.X - MySelectRect.Width / 2;
			int DeltaY = PosY - MySelectRect.Y - MySelectRect.Height / 2;
			int Index = MyAnimationFrameIndex;

			foreach ( TDAnimationImageGroup g in MyAnimationSelectList ) {
				TDAnimateMemoryValue v = g.Memory.GetValue( Index );
				g.Memory.SetItemPoint( Index, v.PosX + DeltaX, v.PosY + DeltaY );
			}

			MySelectRect = GetAnimationSelectRect( Index );

			DrawAnimationImage();
			// Every image edit in this file clears Memory and sets Update on the paint item after
			// redrawing.
			MyPaintItem.Memory = null;
			MyPaintItem.Update = true;

			UpdatePaint( false );
		}

		void UpdateAnimationImageMoveRange( int PosX, int PosY ) {
			int DeltaX = PosX - MySelectRect.X - MySelectRect.Width / 2;
			int DeltaY = PosY - MySelectRect.Y - MySelectRect.Height / 2;

			foreach ( TDAnimationImageGroup g in MyAnimationSelectList ) {
				// The same delta shifts frames Begin through End − 1; the end index is exclusive.
				for ( int i = MyAnimationBeginIndex;i < MyAnimationEndIndex;i++ ) {
					TDAnimateMemoryValue v = g.Memory.GetValue( i );
					g.Memory.SetItemPoint( i, v.PosX + DeltaX, v.PosY + DeltaY );
				}
			}

			MySelectRect = GetAnimationSelectRect( MyAnimationFrameIndex );

			DrawAnimationImage();
			MyPaintItem.Memory = null;
			MyPaintItem.Update = true;

			UpdatePaint( false );
		}

		/// <summary>
		/// Interpolates only the first selected group, from the new centre at the current frame
		/// toward the centre stored at frame Index + Step. A positive step goes forward and is
		/// clamped to the window; otherwise it goes backward, clamped to FrameBegin.
		/// </summary>
		void UpdateAnimationImagePositionLine( int PosX, int PosY, int Step ) {
			Size Size;
			int Index = MyAnimationFrameIndex;
			TDAnimateMemory Memory = MyAnimationSelectList[ 0 ].Memory;

			if ( Step > 0 ) {
				if ( Index + Step > MyAnimationFrameBegin + MyAnimationFrameCount ) {
					Step = MyAnimationFrameBegin + MyAnimationFrameCount - Index;
				}

				Point EndP = MyAnimationMoveList[ Index + Step ];

				float DeltaX = EndP.X - PosX;
				float DeltaY = EndP.Y - PosY;

				int PointX, PointY;

				for ( int i = 0; i < Step; i++ ) {
					Size = GetAnimationItemSize( Index + i );

					// MoveList stores centres, so half the frame's size is subtracted to get the
					// top-left point. For example, with PosX 100, target 140 and Step 4, frames
					// 0–3 get centres 100, 110, 120 and 130, while the target frame keeps 140.
					PointX = PosX + Convert.ToInt32( ( i * DeltaX / Step ) - ( Size.Width / 2f ) );
					PointY = PosY + Convert.ToInt32( ( i * DeltaY / Step ) - ( Size.Height / 2f ) );
					Memory.SetItemPoint( Index + i, PointX, PointY );

					MyAnimationMoveList[ Index + i ] = new Point( PointX + Size.Width / 2, PointY + Size.Height / 2 );
				}

			} else {
				if ( Index + Step < MyAnimationFrameBegin ) {
					Step = MyAnimationFrameBegin - Index;
				}

				Point BeginP = MyAnimationMoveList[ Index + Step ];

				float DeltaX = BeginP.X - PosX;
				float DeltaY = BeginP.Y - PosY;

				int PointX, PointY;

				// i runs from Step + 1 up to 0, so i / Step is a fraction in the same direction.
				// With Step −3, PosX 100 and begin point 70, frames −2, −1 and 0 get centres 80,
				// 90 and 100.
				for ( int i = Step + 1; i <= 0; i++ ) {
					Size = GetAnimationItemSize( Index + i );

					PointX = PosX + Convert.ToInt32( ( i * DeltaX / Step ) - ( Size.Width / 2f ) );
					PointY = PosY + Convert.ToInt32( ( i * DeltaY / Step ) - ( Size.Height / 2f ) );
					Memory.SetItemPoint( Index + i, PointX, PointY );

					MyAnimationMoveList[ Index + i ] = new Point( PointX + Size.Width / 2, PointY + Size.Height / 2 );
				}
			}

			MySelectRect = GetAnimationSelectRect( Index );

			DrawAnimationImage();
			MyPaintItem.Memory = null;
			MyPaintItem.Update = true;

			UpdatePaint( false );
		}

		void UpdateAnimationImagePositionSingle( int PosX, int PosY ) {
			TDAnimateMemory Memory = MyAnimationSelectList[ 0 ].Memory;

			int Index = MyAnimationFrameIndex;

			// Only the first selected group moves, with its top-left found from the centre using
			// the current rectangle's size. Its MoveList entry is then recomputed from memory.
			Memory.SetItemPoint( Index, PosX - MySelectRect.Width / 2, PosY - MySelectRect.Height / 2 );
			MyAnimationMoveList[ Index ] = GetAnimationMovePoint( Index );

			MySelectRect = GetAnimationSelectRect( Index );

			DrawAnimationImage();
			MyPaintItem.Memory = null;
			MyPaintItem.Update = true;

			UpdatePaint( false );
		}

		void UpdateAnimationImagePositionRange( int PosX, int PosY ) {
			TDAnimateMemory Memory = MyAnimationSelectList[ 0 ].Memory;
			Size Size;

			Point Point = new Point( PosX, PosY );

			for ( int i = MyAnimationBeginIndex; i < MyAnimationEndIndex; i++ ) {
				Size = GetAnimationItemSize( i );
				// Each frame from Begin to End − 1 is centred on the same point using that frame's
				// own size, so frames of different sizes share one centre.
				Memory.SetItemPoint( i, PosX - Size.Width / 2, PosY - Size.Height / 2 );

				MyAnimationMoveList[ i ] = Point;
			}

			MySelectRect = GetAnimationSelectRect( MyAnimationFrameIndex );

			DrawAnimationImage();
			MyPaintItem.Memory = null;
			MyPaintItem.Update = true;

			UpdatePaint( false );
		}

		void UpdateAnimationImagePositionStep( int PosX, int PosY ) {
			// A step of 0 falls back to a single-frame move. Otherwise the line runs backward over
			// MyAnimationFrameStep frames: a step of 5 interpolates from frame Index − 5.
			if ( MyAnimationFrameStep == 0 ) {
				UpdateAnimationImagePositionSingle( PosX, PosY );
				return;
			}

			UpdateAnimationImagePositionLine( PosX, PosY, -MyAnimationFrameStep );
		}

		void UpdateAnimationImagePositionBegin( int PosX, int PosY ) {
			// At the begin frame this is a single-frame move. Otherwise Step is negative: with
			// begin 2 and frame 6, Step is −4.
			if (MyAnimationFrameIndex == MyAnimationBeginIndex ) {
				UpdateAnimationImagePositionSingle( PosX, PosY );
				return;
			}
			UpdateAnimationImagePositionLine( PosX, PosY, MyAnimationBeginIndex - MyAnimationFrameIndex );
		}

		void UpdateAnimationImagePositionEnd( int PosX, int PosY ) {
			// At the last frame this is a single-frame move. With end 10 and frame 6, Step is 3,
			// which interpolates toward frame 9.
			if ( MyAnimationFrameIndex == MyAnimationEndIndex - 1  ) {
				UpdateAnimationImagePositionSingle( PosX, PosY );
				return;
			}
			UpdateAnimationImagePositionLine( PosX, PosY, MyAnimationEndIndex - 1 - MyAnimationFrameIndex );
		}

		#endregion
	}
}
