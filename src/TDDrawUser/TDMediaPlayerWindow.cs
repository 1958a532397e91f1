/*
 * Plays sound, video or animation memory in a modal window: the constructor calls Open, which
 * picks the players by PlayerType and sets MyDuration, the first picture MyFrame and MySound,
 * MyAnimation or MyGif. While playing, a 50 ms timer calls UpdateTime, which reads Position (the
 * sound player's position, otherwise the stopwatch looped over the duration) to pick the animation
 * frame and write the time label. Play and Stop always start or reset the clock and timer
 * together, and IsPlaying is simply the timer's state. Closing stops playback, and Dispose
 * releases the players and the bitmap.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using TDDraw;
using TDMedia;

namespace TDDrawUser
{
	/// <summary>
	/// Plays a sound, video or animation held in memory: the picture (the animation's or GIF's
	/// frame, the video's sample) with the play time, and the sound through TDSoundPlayer.
	/// Animation also takes GIF memory.
	/// </summary>
	public class TDMediaPlayerWindow : Form
	{
		/// <summary>
		/// Replaces the modal loop when set (tests): gets the prepared (opened) window, returns the
		/// user's answer.
		/// </summary>
		public static Func<TDMediaPlayerWindow, DialogResult> ModalHandler;

		private TDSoundPlayer MySound;
		private Bitmap MyFrame;
		private TDPictureAnimationPlayer MyAnimation;
		private TDGifPlayer MyGif;
		/// <summary>
		/// Length in 100-ns ticks, the unit of TimeSpan; 0 means there is nothing to time and keeps
		/// the Play button disabled.
		/// </summary>
		private long MyDuration;
		private Stopwatch MyClock;
		private PictureBox MyPicture;
		private Label MyTime;
		private Button MyPlay;
		/// <summary>
		/// A Windows Forms timer, so Tick and UpdateTime run on the UI thread and may touch the
		/// controls directly.
		/// </summary>
		private Timer MyTimer;

		public TDMediaPlayerWindow(TDMediaPlayerMemoryArgs Args)
		{
			this.Text = Args.PlayerType.ToString();
			this.ShowInTaskbar = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ClientSize = new Size(480, 400);
			this.MyClock = new Stopwatch();

			this.MyPicture = new PictureBox();
			this.MyPicture.Bounds = new Rectangle(10, 10, 460, 342);
			this.MyPicture.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.MyPicture.SizeMode = PictureBoxSizeMode.Zoom;
			this.MyPicture.BorderStyle = BorderStyle.FixedSingle;
			this.Controls.Add(this.MyPicture);

			this.MyPlay = new Button();
			this.MyPlay.Bounds = new Rectangle(10, 362, 80, 28);
			this.MyPlay.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.MyPlay.Click += delegate { if (this.IsPlaying) { this.Stop(); } else { this.Play(); } };
			this.Controls.Add(this.MyPlay);
			this.MyTime = new Label();
			this.MyTime.Bounds = new Rectangle(100, 368, 280, 22);
			this.MyTime.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.Controls.Add(this.MyTime);
			Button Close = new Button();
			Close.Text = "Close";
			Close.DialogResult = DialogResult.OK;
			Close.Bounds = new Rectangle(390, 362, 80, 28);
			Close.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.Controls.Add(Close);
			this.CancelButton = Close;

			this.MyTimer = new Timer();
			this.MyTimer.Interval = 50;
			this.MyTimer.Tick += delegate { this.UpdateTime(); };

			// Open runs before the picture is assigned because it fills MyFrame, either through
			// DrawAnimationFrame or through the video's first sample.
			this.HasSource = this.Open(Args);
			this.MyPicture.Image = this.MyFrame;
			this.MyPlay.Enabled = this.HasSource && this.MyDuration > 0;
			this.UpdateTime();
		}

		/// <summary>The memory could be opened by a player.</summary>
		public bool HasSource { get; private set; }

		public bool IsPlaying
		{
			get { return this.MyTimer.Enabled; }
		}

		/// <summary>The play position in 100-ns units.</summary>
		public long Position
		{
			get
			{
				if (this.MySound != null) { return this.MySound.Position; }
				if (this.MyDuration < 1) { return 0; }
				// Without a sound the position loops over the duration. Example: duration
				// 20,000,000 (2 s) and 2.5 s elapsed gives 25,000,000 % 20,000,000 = 5,000,000,
				// that is 0.5 s.
				return this.MyClock.Elapsed.Ticks % this.MyDuration;
			}
		}

		public void Play()
		{
			if (!this.HasSource || this.MyDuration < 1) { return; }
			if (this.MySound != null) { this.MySound.Play(); }
			// Stopwatch.Start resumes without zeroing, but Stop always resets the clock, so every
			// Play starts from the beginning.
			this.MyClock.Start();
			this.MyTimer.Start();
			this.UpdateTime();
		}

		public void Stop()
		{
			if (this.MySound != null) { this.MySound.Stop(); }
			this.MyClock.Reset();
			this.MyTimer.Stop();
			this.UpdateTime();
		}

		/// <summary>Opens the window and plays from the start until it is closed.</summary>
		public static void ShowDialog(TDMediaPlayerMemoryArgs Args)
		{
			// Without memory no window appears at all.
			if (Args == null || Args.Pointer == null || !Args.Pointer.HasMemory) { return; }
			using (TDMediaPlayerWindow Window = new TDMediaPlayerWindow(Args))
			{
				if (ModalHandler != null) { ModalHandler(Window); }
				else
				{
					// Playback begins at Shown, once the window is visible; a ModalHandler gets
					// the window opened but not playing.
					Window.Shown += delegate { Window.Play(); };
					Window.ShowDialog();
				}
			}
		}

		private bool Open(TDMediaPlayerMemoryArgs Args)
		{
			if (Args.Pointer == null || !Args.Pointer.HasMemory) { return false; }
			switch (Args.PlayerType)
			{
				case TDPlayerType.Sound:
					return this.OpenSound(Args.Pointer);
				case TDPlayerType.Movie:
					// The video opens first for its duration and first picture; when the sound
					// also opens, its duration replaces the video's. The window has a source if
					// either one opened.
					bool Video = this.OpenVideo(Args.Pointer);
					// The sound of the video plays where the sound player takes it.
					return this.OpenSound(Args.Pointer) || Video;
				default:
					// The GIF player is tried only after the animation player has failed, so at
					// most one of MyAnimation and MyGif is set.
					return this.OpenAnimation(Args.Pointer) || this.OpenGif(Args.Pointer);
			}
		}

		private bool OpenSound(TDMemoryPointer Pointer)
		{
			TDSoundPlayer Player = new TDSoundPlayer();
			Player.Repeat = false;
			if (!Player.OpenSource(Pointer)) { return false; }
			this.MySound = Player;
			this.MyDuration = Player.Duration;
			return true;
		}

		private bool OpenAnimation(TDMemoryPointer Pointer)
		{
			TDPictureAnimationPlayer Player = new TDPictureAnimationPlayer(false);
			if (!Player.OpenSource(Pointer)) { return false; }
			Player.BackColor = 0xFFFFFFFF;
			this.MyAnimation = Player;
			// When the first frame cannot be drawn, the player is released and the field cleared,
			// which lets OpenGif try next and keeps DrawAnimationFrame choosing the right player.
			if (!this.DrawAnimationFrame())
			{
				Player.Release();
				this.MyAnimation = null;
				return false;
			}
			this.MyDuration = Player.Duration;
			return true;
		}

		/// <summary>Shows the frame at the FrameIndex of the animation or GIF player.</summary>
		private bool DrawAnimationFrame()
		{
			// Uses MyAnimation when it is set and MyGif otherwise, so one of them must be set
			// before this is called.
			TDDrawImage Image = this.MyAnimation != null ? new TDDrawImage(this.MyAnimation.Width, this.MyAnimation.Height, 0xFFFFFFFF) : new TDDrawImage(this.MyGif.Width, this.MyGif.Height, 0xFFFFFFFF);
			RectangleF Rect = new RectangleF(0, 0, Image.Width, Image.Height);
			bool Made = this.MyAnimation != null ? this.MyAnimation.MakeFrameImage(Image.Memory, Image.Width, Image.Height, Rect, Rect) : this.MyGif.MakeFrameImage(Image.Memory, Image.Width, Image.Height, Rect, Rect);
			if (!Made) { return false; }
			// The new bitmap is put into the picture before the old one is disposed, so the
			// PictureBox never holds a disposed image.
			Bitmap Old = this.MyFrame;
			this.MyFrame = Image.ToBitmap();
			this.MyPicture.Image = this.MyFrame;
			if (Old != null) { Old.Dispose(); }
			return true;
		}

		private bool OpenGif(TDMemoryPointer Pointer)
		{
			TDGifPlayer Player = new TDGifPlayer();
			Player.BackColor = 0xFFFFFFFF;
			if (!Player.OpenSource(Pointer)) { return false; }
			this.MyGif = Player;
			// A GIF with zero width or height is rejected before any image is made for it.
			if (Player.Width < 1 || Player.Height < 1 || !this.DrawAnimationFrame())
			{
				Player.Release();
				this.MyGif = null;
				return false;
			}
			this.MyDuration = Player.Duration;
			return true;
		}

		private bool OpenVideo(TDMemoryPointer Pointer)
		{
			TDVideoThumbnail Video = new TDVideoThumbnail();
			if (!Video.OpenSource(Pointer)) { return false; }
			try
			{
				this.MyDuration = Math.Max(0, Video.Duration);
				// Without a drawable first sample, the video still counts as playable when it has
				// a duration; the picture then stays empty.
				if (!Video.HasVideo || Video.Width < 1 || Video.Height < 1 || !Video.MakeSample(0)) { return this.MyDuration > 0; }
				TDMediaGraphics.StartUp();
				TDDrawImage Image = new TDDrawImage(Video.Width, Video.Height, 0xFF000000);
				RectangleF Rect = new RectangleF(0, 0, Video.Width, Video.Height);
				// A failed frame image still returns true; only the picture is missing.
				if (Video.MakeFrameImage(Image.Memory, Image.Width, Image.Height, Rect, Rect)) { this.MyFrame = Image.ToBitmap(); }
				return true;
			}
			finally
			{
				// The thumbnail is released in every case; only the bitmap copy stays, so a video
				// shows this one picture for the whole playback.
				Video.Release();
			}
		}

		private void UpdateTime()
		{
			// With no source, the label shows a fixed message and nothing else is updated.
			if (!this.HasSource)
			{
				this.MyTime.Text = "This file cannot be played.";
				this.MyPlay.Text = "Play";
				return;
			}
			long Position = this.Position;
			// A sound that reached its end stops by itself.
			if (this.MySound != null && this.IsPlaying && Position >= this.MyDuration) { this.Stop(); return; }
			// An animation or GIF shows the frame at the play position (GIF frames taken as even).
			if ((this.MyAnimation != null || this.MyGif != null) && this.MyDuration > 0)
			{
				// Frame = Position × FrameCount ÷ Duration, computed in long before the cast.
				// Example: duration 20,000,000, 10 frames, position 5,000,000 gives frame 2.
				// Because the position without sound is taken modulo the duration, the frame stays
				// below FrameCount.
				int Frame = (int)(Position * (this.MyAnimation != null ? this.MyAnimation.FrameCount : this.MyGif.FrameCount) / this.MyDuration);
				// Redraws only when the frame changes, not on every 50 ms tick.
				if (Frame != (this.MyAnimation != null ? this.MyAnimation.FrameIndex : this.MyGif.FrameIndex))
				{
					if (this.MyAnimation != null) { this.MyAnimation.FrameIndex = Frame; } else { this.MyGif.FrameIndex = Frame; }
					this.DrawAnimationFrame();
				}
			}
			this.MyTime.Text = GetTimeString(Position) + " / " + GetTimeString(this.MyDuration);
			this.MyPlay.Text = this.IsPlaying ? "Stop" : "Play";
		}

		private static string GetTimeString(long Ticks)
		{
			TimeSpan Time = new TimeSpan(Math.Max(0, Ticks));
			// Whole minutes, seconds, then tenths. Example: 754,000,000 ticks (75.4 s) gives
			// "01:15.4".
			return ((int)Time.TotalMinutes).ToString("00") + ":" + Time.Seconds.ToString("00") + "." + (Time.Milliseconds / 100);
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// Stops the sound and the timer when the window closes, before Dispose releases the
			// players.
			this.Stop();
			base.OnFormClosed(e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The timer goes first, so no Tick can reach players that are already released.
				this.MyTimer.Dispose();
				if (this.MySound != null)
				{
					this.MySound.Release();
					this.MySound = null;
				}
				if (this.MyAnimation != null)
				{
					this.MyAnimation.Release();
					this.MyAnimation = null;
				}
				if (this.MyGif != null)
				{
					this.MyGif.Release();
					this.MyGif = null;
				}
				// The picture lets go of the bitmap before it is disposed.
				this.MyPicture.Image = null;
				if (this.MyFrame != null)
				{
					this.MyFrame.Dispose();
					this.MyFrame = null;
				}
			}
			base.Dispose(disposing);
		}
	}
}
