using System;
using System.Collections.Generic;
using System.Threading;

namespace TDDrawUser
{
	/// <summary>
	/// A worker thread. Run(Object) sets ThreadObject and lets the worker call OnThreadWork();
	/// afterwards ResultEvent reports ThreadObject (which the work may have replaced) on the thread
	/// that called Run, through its SynchronizationContext (the UI thread of a WinForms program).
	/// Without a context the result is reported on the worker thread. Runs given while one is
	/// busy wait in line.
	/// </summary>
	public class TDThread
	{
		public delegate void ResultHandle(TDThread Sender, object Object);
		public delegate void MessageHandle(object Object);

		/// <summary>Raised after each run with the final ThreadObject; StateRun is false by then.</summary>
		public event ResultHandle ResultEvent;

		/// <summary>The message handler a worker installs for its caller.</summary>
		protected MessageHandle MyMessageHandle;

		private object MyLock = new object();
		private Queue<object> MyQueue = new Queue<object>();
		private Thread MyThread;
		private SynchronizationContext MyContext;
		private int MyPending;
		private bool MyClose;

		/// <summary>The object of the current run; the work may replace it with its result.</summary>
		public object ThreadObject { get; set; }

		/// <summary>True from Run until its result is reported.</summary>
		public bool StateRun
		{
			get
			{
				lock (this.MyLock) return this.MyPending > 0;
			}
		}

		protected virtual void OnThreadWork() { }

		/// <summary>Starts OnThreadWork() on the worker with Object as ThreadObject.</summary>
		public void Run(object Object)
		{
			lock (this.MyLock)
			{
				if (SynchronizationContext.Current != null) this.MyContext = SynchronizationContext.Current;
				this.MyClose = false;
				this.MyPending++;
				this.MyQueue.Enqueue(Object);
				if (this.MyThread == null)
				{
					this.MyThread = new Thread(this.ThreadMain);
					this.MyThread.IsBackground = true;
					this.MyThread.Name = this.GetType().Name;
					this.MyThread.Start();
				}
				Monitor.PulseAll(this.MyLock);
			}
		}

		/// <summary>Ends the worker after its current work; no result is reported any more.</summary>
		public void Close()
		{
			lock (this.MyLock)
			{
				this.MyClose = true;
				this.MyPending = 0;
				this.MyQueue.Clear();
				Monitor.PulseAll(this.MyLock);
			}
		}

		/// <summary>Close, then waits until the worker has ended.</summary>
		public void CloseWait()
		{
			Thread Worker = this.MyThread;
			this.Close();
			if (Worker != null && Worker != Thread.CurrentThread) Worker.Join();
		}

		private void Post(Action Action)
		{
			SynchronizationContext Context = this.MyContext;
			if (Context == null) Action();
			else Context.Post(delegate { Action(); }, null);
		}

		private void ThreadMain()
		{
			while (true)
			{
				lock (this.MyLock)
				{
					while (this.MyQueue.Count == 0 && this.MyClose == false) Monitor.Wait(this.MyLock);
					if (this.MyClose)
					{
						this.MyThread = null;
						return;
					}
					this.ThreadObject = this.MyQueue.Dequeue();
				}
				this.OnThreadWork();
				object Result = this.ThreadObject;
				this.Post(delegate
				{
					if (this.MyClose) return;
					lock (this.MyLock) this.MyPending--;
					ResultHandle Handle = this.ResultEvent;
					if (Handle != null) Handle(this, Result);
				});
			}
		}
	}
}
