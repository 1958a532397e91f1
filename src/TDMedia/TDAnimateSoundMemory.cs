using System;
using System.Collections.Generic;

namespace TDMedia
{
	/// <summary>
	/// Where one sound group plays in an animation. It keeps the frames where the sound is started
	/// (SetPlay) or stopped (SetStop), and from them the value of every frame: -1 silent, 0 the
	/// sound starts on this frame, n the sound is n frames in. A sound lasts FrameCount frames.
	/// </summary>
	public class TDAnimateSoundMemory
	{
		private int[] MyValues;
		private int MyFrameCount;
		/// <summary>
		/// Frame -> true for a start, false for a stop; at most one mark per frame.
		/// </summary>
		private SortedDictionary<int, bool> MyPositions;

		public TDAnimateSoundMemory(int Frames, int FrameCount)
		{
			this.MyPositions = new SortedDictionary<int, bool>();
			this.MyFrameCount = FrameCount;
			if (Frames < 1)
				return;
			try
			{
				this.MyValues = new int[Frames];
			}
			catch (OutOfMemoryException)
			{
				this.MyValues = null;
				return;
			}
			this.Update();
		}
		public bool HasMemory
		{
			get
			{
				return this.MyValues != null;
			}
		}
		public long ByteSize
		{
			get
			{
				return this.MyValues == null ? 0 : (this.MyValues.LongLength + this.MyPositions.Count) * sizeof(int);
			}
		}
		/// <summary>
		/// Recomputes every frame's value from the marks.
		/// </summary>
		private void Update()
		{
			if (this.MyValues == null)
				return;
			int Value = -1;
			for (int I = 0; I < this.MyValues.Length; I++)
			{
				bool Play;
				if (this.MyPositions.TryGetValue(I, out Play))
					Value = Play ? 0 : -1;
				else if (Value >= 0)
					Value++;
				if (Value >= this.MyFrameCount)
					Value = -1;
				this.MyValues[I] = Value;
			}
		}
		/// <summary>
		/// -1 (silent), 0 (starts here) or the number of frames the sound is in on frame Index;
		/// -1 outside the frames.
		/// </summary>
		public int GetValue(int Index)
		{
			if (this.MyValues == null || Index < 0 || Index >= this.MyValues.Length)
				return -1;
			return this.MyValues[Index];
		}
		/// <summary>
		/// Starts the sound on frame Index.
		/// </summary>
		public void SetPlay(int Index)
		{
			if (this.MyValues == null || Index < 0 || Index >= this.MyValues.Length)
				return;
			this.MyPositions[Index] = true;
			this.Update();
		}
		/// <summary>
		/// Stops the sound on frame Index.
		/// </summary>
		public void SetStop(int Index)
		{
			if (this.MyValues == null || Index < 0 || Index >= this.MyValues.Length)
				return;
			this.MyPositions[Index] = false;
			this.Update();
		}
		/// <summary>
		/// Changes how many frames the sound lasts (after a tick change).
		/// </summary>
		public void SetFrameCount(int FrameCount)
		{
			this.MyFrameCount = FrameCount;
			this.Update();
		}
		/// <summary>
		/// Changes the number of frames; marks past the end are dropped.
		/// </summary>
		public void Resize(int Frames)
		{
			if (Frames < 1 || this.MyValues == null)
				return;
			this.MyValues = new int[Frames];
			List<int> Remove = new List<int>();
			foreach (int Position in this.MyPositions.Keys)
			{
				if (Position >= Frames)
					Remove.Add(Position);
			}
			foreach (int Position in Remove)
				this.MyPositions.Remove(Position);
			this.Update();
		}
		public int GetPositionCount()
		{
			return this.MyPositions.Count;
		}
		/// <summary>
		/// The marks in frame order, for saving: a start on frame f as f, a stop as -(f + 1).
		/// </summary>
		public int[] GetPositionArray()
		{
			int[] Array = new int[this.MyPositions.Count];
			int I = 0;
			foreach (KeyValuePair<int, bool> Item in this.MyPositions)
				Array[I++] = Item.Value ? Item.Key : -(Item.Key + 1);
			return Array;
		}
		/// <summary>
		/// Replaces the marks with a saved array; false (marks unchanged) when a mark lies
		/// outside the frames or the marks are not in increasing frame order.
		/// </summary>
		public bool SetPositionArray(int[] Array)
		{
			if (this.MyValues == null || Array == null)
				return false;
			SortedDictionary<int, bool> Positions = new SortedDictionary<int, bool>();
			int Last = -1;
			foreach (int Item in Array)
			{
				int Frame = Item >= 0 ? Item : -(Item + 1);
				if (Frame <= Last || Frame >= this.MyValues.Length)
					return false;
				Positions[Frame] = Item >= 0;
				Last = Frame;
			}
			this.MyPositions = Positions;
			this.Update();
			return true;
		}
	}
}
