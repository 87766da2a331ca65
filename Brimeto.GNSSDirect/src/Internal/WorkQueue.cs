using System;
using System.Threading;
using System.Collections.Generic;

using log4net;
using log4net.Config;

namespace Brimeto.GNSSDirect.Internal
{
	/// <summary>
	/// WorkQueue managers a background thread to do deferred actions. The user
	/// populates <see cref="WorkQueue"/>, and it executes the enqueued actions in the
	/// order they were enqueued.
	/// </summary>
	internal sealed class WorkQueue : IDisposable
	{
        #region Constructor
		/// <summary>
		/// constructor
		/// </summary>
		public WorkQueue()
			: this("WorkQueue")
		{
		}

		/// <summary>
		/// constructor
		/// </summary>
		public WorkQueue(string name)
		{
			// Created once and reused; Start resets it so a restarted queue does not see the
			// previous Stop's signal and exit after one pass.
			this._endThreadEvent = new ManualResetEvent(false); 
            Name = name;
		}
        #endregion Constructor

        #region Implementation
		/// <summary>
		/// Starts the work queue
		/// </summary>
		public bool Start()
		{
			if (this.IsStarted)
			{
				return true;
			}

			if (this._endThreadEvent != null)
			{
				// An ManualResetEvent stays signalled after Interrupt until reset here.
				this._endThreadEvent.Reset();
			}

			if (this.Items == null)
			{
                this.Items = new Queue<Pair<IWorkQueueItem, EventWaitHandle>>();
			}

			// The sleep event exists only after the first Start. Before that, Enqueue just stores
			// items and they run once the thread starts.
			if (this._sleepEvent == null)
			{
				this._sleepEvent = new AutoResetEvent(false);
			}
			else
			{
				this._sleepEvent.Reset();
			}

			this._threadObject = new Thread(new ThreadStart(this.ProcessQueue));
			this._threadObject.Name = this.Name;
			// A foreground thread keeps the process alive until Stop or Dispose ends it.
			this._threadObject.IsBackground = false;
			// Started from here on, so a Stop before the thread first runs still ends it.
			this._isStarted = true;
			this._threadObject.Start();
			return true;			
		}

		/// <summary>
		/// Stops the work queue
		/// </summary>
		public void Stop()
		{
			if (!this.IsStarted)
			{
				return;
			}

			Thread threadObject = this._threadObject;
			this._threadObject = null;
			// Join on the calling thread itself would never return.
			if ((threadObject != null) && (threadObject.ManagedThreadId == Thread.CurrentThread.ManagedThreadId))
			{
				throw new InvalidOperationException("Stop() cannot be called from the work queue thread");
			}

			this.Interrupt();
			if (threadObject != null)
			{
				// The worker finishes at most the item in hand; items still queued stay in Items
				// and run after the next Start.
				threadObject.Join();
				threadObject = null;
			}
		}

		/// <summary>
		/// Enqueue an action
		/// </summary>
		/// <param name="invoker">Action to be invoked</param>
		public void Enqueue(Action invoker)
		{
			lock (this.ItemsAccess)
			{
				if (this.Items == null)
				{
                    this.Items = new Queue<Pair<IWorkQueueItem, EventWaitHandle>>();
				}				

				this.Items.Enqueue(
                    new Pair<IWorkQueueItem, EventWaitHandle>(new WorkQueueItem(invoker), null));

				if (this._sleepEvent != null)
				{
					this._sleepEvent.Set();
				}
			}
		}

		/// <summary>
		/// Enqueue an action
		/// </summary>
        /// <param name="invoker">Action to be invoked</param>
        /// <param name="waitEvent">Event to be signaled after action is completed</param>
        public void Enqueue(Action invoker, EventWaitHandle waitEvent)
		{
			lock (this.ItemsAccess)
			{
				if (this.Items == null)
				{
                    this.Items = new Queue<Pair<IWorkQueueItem, EventWaitHandle>>();
				}

                // Reset before queuing so a caller that waits after Enqueue blocks until this item
                // has run, not on an earlier signal.
                waitEvent.Reset();
                this.Items.Enqueue(
                    new Pair<IWorkQueueItem, EventWaitHandle>(new WorkQueueItem(invoker), waitEvent));

				if (this._sleepEvent != null)
				{
					this._sleepEvent.Set();
				}
			}
		}

        /// <summary>
        /// Enqueue an action
        /// </summary>
        /// <typeparam name="ParamType">Type of the parameter</typeparam>
        /// <param name="invoker">Action to be invoked</param>
        /// <param name="param">Parameter for the action, (<see cref="Action{ParamType}"/>)</param>
        public void Enqueue<ParamType>(Action<ParamType> invoker, ParamType param)
        {
            lock (this.ItemsAccess)
            {
                if (this.Items == null)
                {
                    this.Items = new Queue<Pair<IWorkQueueItem, EventWaitHandle>>();
                }

                this.Items.Enqueue(
                    new Pair<IWorkQueueItem, EventWaitHandle>(new WorkQueueItem<ParamType>(invoker, param), null));

                if (this._sleepEvent != null)
                {
                    this._sleepEvent.Set();
                }
            }
        }

        /// <summary>
        /// Enqueue an action
        /// </summary>
        /// <typeparam name="Param1Type">Type of param 1</typeparam>
        /// <typeparam name="Param2Type">Type of param 2</typeparam>
        /// <param name="invoker">Action to be invoked</param>
        /// <param name="param1">Param 1 for the action (<see cref="Action{Param1Type,Param2Type}"/>)</param>
        /// <param name="param2">Param 2 for the action(<see cref="Action{Param1Type,Param2Type}"/>)</param>
        public void Enqueue<Param1Type, Param2Type>(
            Action<Param1Type, Param2Type> invoker, Param1Type param1, Param2Type param2)
        {
            lock (this.ItemsAccess)
            {
                if (this.Items == null)
                {
                    this.Items = new Queue<Pair<IWorkQueueItem, EventWaitHandle>>();
                }
                this.Items.Enqueue(
                    new Pair<IWorkQueueItem, EventWaitHandle>(
                    new WorkQueueItem<Param1Type, Param2Type>(invoker, param1, param2), null));

                if (this._sleepEvent != null)
                {
                    this._sleepEvent.Set();
                }
            }
        }

		/// <summary>
		/// empty the work queue
		/// </summary>
		public void Empty()
		{
			lock (this.ItemsAccess)
			{
				if (this.Items != null)
				{
					this.Items.Clear();
				}
			}
		}

		/// <summary>
		/// Take items from another work queue
		/// </summary>
		/// <param name="other">WorkQueue to be cleared when done</param>
		public void TakeItemsFrom(WorkQueue other)
		{
			if (other.Items == null)
			{
				return;
			}

			// The workers are stopped outside the lock: each joins a worker that may need it.
			bool weStarted = this.IsStarted;
			if (weStarted)
			{
				this.Stop();
			}

			bool otherStarted = other.IsStarted;
			if (otherStarted)
			{
				other.Stop();
			}

			lock (this.ItemsAccess)
			{
				// Moved items keep their wait handles and are appended after this queue's own
				// items, in the other queue's order. Re-entering ItemsAccess through Enqueue is
				// allowed because Monitor locks are reentrant.
				foreach (Pair<IWorkQueueItem, EventWaitHandle> item in other.Items)
				{
					this.Enqueue(item);
				}
				other.Empty();
			}

			if (otherStarted)
			{
				other.Start();
			}

			if (weStarted)
			{
				this.Start();
			}
		}

		/// <summary>
		/// Dispose worker queue
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		#region Private
		private bool _isStarted = false;
		private Queue<Pair<IWorkQueueItem, EventWaitHandle>> Items { get; set; }

        private EventWaitHandle _endThreadEvent;
        private EventWaitHandle _sleepEvent;

        private Thread _threadObject;

        private readonly object ItemsAccess = new object();

		/// <summary>
		/// Gets if the work queue is started or not
		/// </summary>
		public bool IsStarted
		{
			get { return this._isStarted; }
		}

		/// <summary>
		/// Gets if the work queue is interrupted or not
		/// </summary>
		public bool IsInterrupted
		{
			get
			{
				// After Dispose the end event is null, which counts as interrupted.
				if (this._endThreadEvent == null)
				{
					return true;
				}
				// A zero timeout polls the event without blocking.
				return this._endThreadEvent.WaitOne(0, false);
			}
		}

		/// <summary>
		/// Gets if the work queue is on the work queue thread
		/// </summary>
		public bool IsOnWorkQueueThread
		{
			// False after Stop, because Stop clears _threadObject.
			get { return this._threadObject == Thread.CurrentThread; }
		}

        private string Name { get; set; }

        private void Enqueue(Pair<IWorkQueueItem, EventWaitHandle> entry)
		{
			lock (this.ItemsAccess)
			{
				if (this.Items == null)
				{
                    this.Items = new Queue<Pair<IWorkQueueItem, EventWaitHandle>>();
				}				

				this.Items.Enqueue(entry);
			}
		}

		private void Interrupt()
		{
			if (!this.IsStarted)
			{
				return;
			}

			if (this._endThreadEvent != null)
			{
				this._endThreadEvent.Set();
			}
			if (this._sleepEvent != null)
			{
				this._sleepEvent.Set();
			}
		}

		private void ProcessQueue()
		{
			this._isStarted = true;

            Pair<IWorkQueueItem, EventWaitHandle> item = null; 
			bool emptyClause;

            // The handle is copied once so the loop keeps waiting on the same handle even if the
            // field changes.
            EventWaitHandle sleepTemp = this._sleepEvent;
			if (sleepTemp == null)
			{
				this._isStarted = false;
				return;
			}

			do
			{
				// The lock covers only the dequeue, not Invoke, so an action can enqueue more work
				// on this queue without deadlocking.
				lock (this.ItemsAccess)
				{
					emptyClause = (0 == this.Items.Count);
					if (!emptyClause)
					{
                        item = this.Items.Dequeue();
					}
				}

				if (!emptyClause)
				{
					try
					{
                        // A throwing action is logged and swallowed so the thread keeps running,
                        // and its wait event below is still set.
                        item.First.Invoke();
					}
					catch (Exception exc)
					{
						Log.Instance(this).Error(exc.Message, exc);
					}

                    if (item.Second != null)
                    {
                        item.Second.Set();
                    }

                    // Dropping references lets the invoker, its arguments and the handle be
                    // collected while the thread sleeps.
                    item.First = null;
                    item.Second = null;
                    item = null;
				}
				else
				{
					// AutoResetEvent folds several Sets into one wake-up; that is enough because
					// the loop drains the queue before waiting again.
					sleepTemp.WaitOne();
				}
			}
			while (!this.IsInterrupted);

			this._isStarted = false;
		}

		private void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.IsStarted)
				{
					// Join is skipped on the worker thread itself, since it would block forever.
					if ((this._threadObject != null)
						&& (this._threadObject.ManagedThreadId != Thread.CurrentThread.ManagedThreadId))
					{
						this.Interrupt();
						this._threadObject.Join();
					}
				}
				this._threadObject = null;

				if (this._endThreadEvent != null)
				{
					EventWaitHandle waitHandleTemp = this._endThreadEvent;
					this._endThreadEvent = null;
					// Set before Close so a worker still waiting on the handle is released.
					waitHandleTemp.Set();
					waitHandleTemp.Close();
					waitHandleTemp = null;
				}

				if (this._sleepEvent != null)
				{
					EventWaitHandle waitHandleTemp = this._sleepEvent;
					this._sleepEvent = null;
					waitHandleTemp.Set();
					waitHandleTemp.Close();
					waitHandleTemp = null;
				}

				// A later Enqueue or Start creates a new queue, so items left at Dispose are
				// dropped.
				this.Items = null;
			}
		}
        #endregion Private
        #endregion Implementation
	}
}
