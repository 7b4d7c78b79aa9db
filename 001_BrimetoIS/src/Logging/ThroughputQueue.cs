using System;
using Brimeto.IS.Base;

namespace Brimeto.IS.Logging
{
	/// <summary>
	/// Summary description for ThroughputQueue.
	/// </summary>
	public class ThroughputQueue<T> : System.IDisposable
	{
		/// <summary>
		/// Ring of per-item send durations from the last three rounds; CalcTime compares the newest
		/// against the maximum of the other two.
		/// </summary>
		const int MAX_TIMES = 3;

		/// <summary>
		/// Ring of queue lengths from the last four rounds; the newest is compared against the
		/// maximum of the other three.
		/// </summary>
		const int MAX_COUNTS = 4;

		bool m_DiscardAllowed;

		bool m_Discard;

		System.DateTime m_FirstItemSendStart;

		/// <summary>
		/// Discarding starts once a single send has been running longer than five minutes while
		/// more than ten items are queued.
		/// </summary>
		System.TimeSpan m_DiscardThreshold = new TimeSpan(0, 5, 0);

		object m_DiscardLock = new object();

		object m_TimerLock = new object();

		System.Timers.Timer m_DeadlockTimer;

		/// <summary>
		/// Zero or negative disables error counting and both error events.
		/// </summary>
		int m_MaxErrorThreshold = -1;

		T[] m_CurrentItems;

		public event System.EventHandler<MaxErrorThresholdEventArgs> MaxErrorThresholdReached;

		public event System.EventHandler FirstErrorOccurred;

		int m_ErrorCount;

		public ThroughputQueueEventHandler Trigger;

		System.Threading.Thread m_WorkerThread;

		uint m_TimesIndex;

		uint m_CountsIndex;

		QInfoProvider m_MyQInfoProvider;

		object m_DisposeLock = new object();

		/// <summary>
		/// Whether to discard items. Only reflects the state,
		/// not whether or not discarding is allowed.
		/// </summary>
		public bool Discard
		{
			get
			{
				bool rC;
				lock(m_DiscardLock)
				{
					rC = m_Discard;
				}
				return rC;
			}
		}

		/// <summary>
		/// maxPauseTimeSeconds is a byte, so the adaptive pause is capped at 255 seconds. The
		/// worker thread starts before the constructor returns, so Trigger may still be null for
		/// the first rounds; those rounds send nothing.
		/// </summary>
		public ThroughputQueue(byte maxPauseTimeSeconds,
			string typeName,
			bool calculateItemSizes, int maxArrayLength, int cutArrayLength,
			QInfoProvider parent, bool doDiscard, bool detectDeadlocksAndLazyWriting, int maxErrorThreshold)
		{
			lock (m_DisposeLock)
			{
				m_MaxErrorThreshold = maxErrorThreshold;
				m_DiscardAllowed = doDiscard;
				if(detectDeadlocksAndLazyWriting)
				{
					// Fires after twenty minutes of a single Trigger call; it is restarted for
					// each batch and stopped when the call returns.
					m_DeadlockTimer = new System.Timers.Timer(20 * 60 * 1000);
					m_DeadlockTimer.Elapsed += new System.Timers.ElapsedEventHandler(m_DeadlockTimer_Elapsed);
				}
				m_MyQInfoProvider = parent;
				m_MaxArrayLength = maxArrayLength;
				m_CutArrayLength = cutArrayLength;
				m_CalcSizes = calculateItemSizes;
				m_ItemsList = new System.Collections.Generic.List<T>();
				m_Typename = typeName;
				m_MaxPauseTimeMillis = maxPauseTimeSeconds * 1000;
				InitStateVariables();
				m_WorkerThread = new System.Threading.Thread(new System.Threading.ThreadStart(RunWorkerThread));
				m_WorkerThread.Name = "Queue Worker for " + m_Typename;
				m_WorkerThread.SetApartmentState(System.Threading.ApartmentState.MTA);
				m_WorkerThread.IsBackground = true;
				m_WorkerThread.Start();
			}
		}

		/// <summary>
		/// Runs on a timer thread. It reports only while a batch is being sent, which is the case
		/// while m_CurrentItems is set.
		/// </summary>
		void m_DeadlockTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			try
			{
				Brimeto.IS.Base.Messages.MEvent msg;
				Brimeto.IS.Base.Notifier.INotifyServer server;
				System.Diagnostics.EventLog tempEventlog;
				lock(m_TimerLock)
				{
					if(m_CurrentItems == null)
					{
						return;
					}
					msg = new Brimeto.IS.Base.Messages.MEvent(
						new TextLogItem("Log Item queue for " + m_MyQInfoProvider.ProcessIdentifier,
						Groups.Group_Framework, DateTime.UtcNow, null,
						"LogItemQueue_TriggerDeadlock", Severity.Warning,
						m_Typename, m_CurrentItems.Length.ToString()));
					server = Brimeto.IS.Base.Notifier.NotifyActivator.GetProcessNotify();
					if(server != null)
					{
						((Brimeto.IS.Base.Notifier.IRemoteNotifyServer)server).PostMessage(msg);
					}
					// Writing to the event log can fail, for example when the source is not
					// registered or rights are missing; that failure is ignored so the notifier
					// post still counts.
					try
					{
						tempEventlog = new System.Diagnostics.EventLog("Application", ".",
							m_MyQInfoProvider.ProcessIdentifier);
						tempEventlog.WriteEntry(msg.LogItem.ToString(),
							System.Diagnostics.EventLogEntryType.Warning);
						tempEventlog.Close();
					}
					catch
					{
					}
				}
			}
			catch(Exception exThread)
			{
				Brimeto.IS.Base.EventLogger.Log(exThread, true,
					"ThroughputQueue Deadlock detect timer", Groups.Group_Framework, DateTime.UtcNow);
			}
		}

		private void RunWorkerThread()
		{
			try
			{
				bool running = true;
				lock(m_DisposeLock)
				{
					running = !m_IsDisposed;
				}
				while(running)
				{
					OnTimerCall();
					// The pause is read without a lock and truncated to whole milliseconds;
					// CalcTime keeps it at least 1.
					System.Threading.Thread.Sleep((int)m_PauseTimeMillis);
					lock(m_DisposeLock)
					{
						running = !m_IsDisposed;
					}
				}
			}
			catch(Exception ex)
			{
				Brimeto.IS.Base.EventLogger.Log(ex, true, "ThroughputQueue Worker Thread",
					Groups.Group_Framework, DateTime.UtcNow);
			}
		}

		private void InitStateVariables()
		{
			for(int i=0; i< MAX_TIMES; i++)
			{
				m_TimesPerItem[i] = 0;
			}
			for(int i=0; i < MAX_COUNTS; i++)
			{
				m_ItemCounts[i] = 0;
			}
		}

		int m_CurrentSize = 0; //sum of ApproxSize of all items
		bool m_IsDisposed;
		System.Collections.Generic.List<T> m_ItemsList;
		string m_Typename;
		bool m_CalcSizes; //false only if using standard interface
		int m_MaxArrayLength;
		int m_CutArrayLength;
		object m_ListLock = new object();
		/// <summary>
		/// Serializes Trigger calls, so a batch is never sent while another is still in progress.
		/// </summary>
		object m_TriggerLock = new object();
		
		/// <summary>
		/// callback from timer is here
		/// </summary>
		private void OnTimerCall()
		{
			T[] items;
			int approxSizes = 0;
			int count;
			Brimeto.IS.Base.ILogItem logItemAux;
			lock(m_DisposeLock)
			{
				if(m_IsDisposed)
				{
					return;
				}
				// The send start time is stamped before the batch is taken, so Enqueue measures
				// how long the writer has been busy.
				if(m_DiscardAllowed)
				{
					lock(m_DiscardLock)
					{
						m_FirstItemSendStart = System.DateTime.UtcNow;
					}
				}
				lock(m_ListLock)
				{
					// Oversized backlogs are sent in chunks of m_CutArrayLength, which must not
					// exceed m_MaxArrayLength or CopyTo throws. Example: 5000 queued, max 1000,
					// cut 500 gives a 500-item batch.
					if (m_ItemsList.Count > m_MaxArrayLength)
					{
						items = new T[m_CutArrayLength];
						//cut pertinent section from list
						m_ItemsList.CopyTo(0, items, 0, m_CutArrayLength);

						if(m_CalcSizes)
						{
							approxSizes = 0;
							for (count=0 ; count < items.Length ; count++ )
							{
								logItemAux = items[count] as Brimeto.IS.Base.ILogItem;
								if(logItemAux!=null)
								{
									approxSizes += logItemAux.ApproxSize;
								}
							}
						}
					}
					else
					{
						// Items stay in the list until the writer confirms them; they are removed
						// only after a successful Trigger call.
						items = new T[m_ItemsList.Count];
						m_ItemsList.CopyTo(items);
						// The whole list is sent, so the running size total is used instead of
						// summing again.
						approxSizes = m_CurrentSize;
					}
				}
			}
			try
			{
				lock (m_TriggerLock)
				{
					CallCallbackAndCalcTime(items, approxSizes);
				}
			}
			catch(Exception ex)
			{
				//if an exception occured:
				//take care that the thread does not terminate
				//this "emergency catch" is rather ugly but it ought to do the trick
				Brimeto.IS.Base.EventLogger.Log(ex, true,
					"ThroughputQueue for " + m_Typename,
					Groups.Group_Framework, DateTime.UtcNow);
			}
			// Resetting to MinValue tells Enqueue that no send is in progress, which ends
			// discarding on the next call.
			if(m_DiscardAllowed)
			{
				lock(m_DiscardLock)
				{
					m_FirstItemSendStart = DateTime.MinValue;
				}
			}
		}

		/// <summary>
		/// Calls the callback and measures the time needed
		/// </summary>
		private void CallCallbackAndCalcTime(T[] items, int approxSize)
		{
			// don't proceed if no user interface is attached
			if (Trigger == null)
			{
				// With no writer attached, nothing is measured, so the pause-time statistics stay
				// unchanged.
				return;
			}

			// reserve for how long the user indicates it would like-to wait
			int pauseTime = -1;

			// The handler reports how many leading items it wrote; only that many are removed from
			// the front of the list.
			int writtenItemCount = 0;
			// is there anything to do?
			if (0 < items.Length)
			{
				long lStart = System.DateTime.Now.Ticks;
				if(m_DeadlockTimer != null)
				{
					lock(m_TimerLock)
					{
						m_CurrentItems = items;
					}
					m_DeadlockTimer.Start();
				}
				System.Nullable<DALError> error = null;
				bool success = false;
				try
				{
					success = Trigger(items, out pauseTime, approxSize, out writtenItemCount, m_Typename, out error);
				}
				catch(Exception ex)
				{
					Brimeto.IS.Base.EventLogger.Log(ex, true, "ThroughputQueue for " + m_Typename,
						Groups.Group_Framework, DateTime.UtcNow);
					// A throwing handler counts as having written the whole batch, so a failing
					// item is dropped instead of being retried forever.
					success = true;
					writtenItemCount = items.Length;
				}
				if(m_DeadlockTimer != null)
				{
					m_DeadlockTimer.Stop();
					lock(m_TimerLock)
					{
						m_CurrentItems = null;
					}
				}
				long lStop = System.DateTime.Now.Ticks;

				// Any round without an error resets the count, so the threshold event fires only
				// for consecutive errors, and only once, when the count equals the threshold.
				if (0 < m_MaxErrorThreshold)
				{
					if(error == null)
					{
						m_ErrorCount = 0;
					}
					else
					{
						m_ErrorCount ++;
						if(m_ErrorCount == 1)
						{
							if(FirstErrorOccurred != null)
							{
								FirstErrorOccurred(this, null);
							}
						}
						if(m_ErrorCount == m_MaxErrorThreshold)
						{
							if(MaxErrorThresholdReached != null)
							{
								MaxErrorThresholdReached(this, new MaxErrorThresholdEventArgs(m_MaxErrorThreshold, m_Typename));
							}
						}
					}
				}
				if(success)
				{
					lock(m_ListLock)
					{
						// calculate current size for partial execution
						if(m_CalcSizes)
						{
							// On a partial write only the written prefix is subtracted from the
							// running size. Example: sizes 10, 20 and 30 with two written subtract
							// 30.
							if (writtenItemCount != items.Length) // partial execution
							{
								int approxSizes2 = 0;
								for(int i = 0; i < writtenItemCount; i++)
								{
									Brimeto.IS.Base.ILogItem logItemAux2 = items[i] as Brimeto.IS.Base.ILogItem;
									if(logItemAux2 != null)
									{
										approxSizes2 += logItemAux2.ApproxSize;
									}
								}
								m_CurrentSize -= approxSizes2;
							}
							else // complete
							{
								// just decrement
								m_CurrentSize -= approxSize;
							}
						}
						// remove patch from ItemsList
						m_ItemsList.RemoveRange(0, writtenItemCount);
					}
				}

				// The time per item is in DateTime ticks (100 ns). Example: 2,000,000 ticks for
				// 400 items stores 5000.
				if (0 < writtenItemCount)
				{
					// store found time
					m_TimesPerItem[m_TimesIndex] = (lStop - lStart) / writtenItemCount;
				}
				else
				{
					m_TimesPerItem[m_TimesIndex] = 0;
				}
			}
			else
			{
				m_TimesPerItem[m_TimesIndex] = 0;
			}

			// store length
			m_ItemCounts[m_CountsIndex] = m_ItemsList.Count;

			// calculate the average
			CalcTime(items, pauseTime);
		}

		double m_IncreaseFactor = 1.25;

		double m_DecreaseFactor = 0.8;

		/// <summary>
		/// Adapts m_PauseTimeMillis. A backlog larger than the batch forces a 1 ms pause; a
		/// non-negative handler value wins otherwise. Slower items or an empty round grow the pause
		/// by 1.25, up to the maximum; a longer queue or a backlog above m_MaxArrayLength shrinks
		/// it by 0.8, down to 5 ms.
		/// </summary>
		private void CalcTime(T[] items, int overridePauseTime)
		{
			// average per item time used before this round
			long lMaxTime = 0;
			// Starting one past the current index walks the other slots in ring order and skips
			// the current one.
			uint mi = (m_TimesIndex + 1) % MAX_TIMES;
			for (uint i = 1; i < MAX_TIMES; i++)
			{
				if (m_TimesPerItem[mi] > lMaxTime) // take maximum
				{
					lMaxTime = m_TimesPerItem[mi];
				}
				// goto next value
				mi = (mi + 1) % MAX_TIMES;
			}
			// check if the current time compares
			bool bMaxTimeExceeded = false;
			if (m_TimesPerItem[m_TimesIndex] > lMaxTime)
			{
				bMaxTimeExceeded = true;
			}



			// average time of queue length before this round
			int iMaxCount = 0;
			uint cu = (m_CountsIndex + 1) % MAX_COUNTS;
			for (uint i = 1; i < MAX_COUNTS; i++)
			{
				if (m_ItemCounts[cu] > iMaxCount)
				{
					iMaxCount = m_ItemCounts[cu];
				}
				// goto next value
				cu = (cu + 1) % MAX_COUNTS;
			}
			// check if the current count compares
			bool bMaxCountExceeded = false;
			if (m_ItemCounts[m_CountsIndex] > iMaxCount)
			{
				bMaxCountExceeded = true;
			}

			// increment indices
			m_TimesIndex = (m_TimesIndex + 1) % MAX_TIMES;
			m_CountsIndex = (m_CountsIndex + 1) % MAX_COUNTS;

			// if big queue then wait some time (1 millisec)
			if (items.Length < m_ItemsList.Count)
			{
				// The 1 ms value also marks the backlog state; the next round without a backlog
				// restores the minimum before applying other rules.
				m_PauseTimeMillis = 1;
				return;
			}

			// restore smalles value if not ...
			if (1 == m_PauseTimeMillis)
			{
				m_PauseTimeMillis = m_MinPauseTimeMillis;
			}

			// user wants to set pause time explicitely
			if (0 <= overridePauseTime)
			{
				m_PauseTimeMillis = overridePauseTime;
				return;
			}

			// increase if faster or not processed
			if (bMaxTimeExceeded || (0 == items.Length))
			{
				// Example: 800 ms times 1.25 gives 1000; with the default maximum of 1000 ms that
				// is also the cap.
				m_PauseTimeMillis = (int) (m_PauseTimeMillis * m_IncreaseFactor);
				if (m_PauseTimeMillis > m_MaxPauseTimeMillis)
				{
					m_PauseTimeMillis = m_MaxPauseTimeMillis;
				}
			}

			
			// reduce time if
			// queue is bigger than before
			if (bMaxCountExceeded)
			{
				m_PauseTimeMillis = (int)(m_PauseTimeMillis * m_DecreaseFactor);
				if (m_PauseTimeMillis < m_MinPauseTimeMillis)
				{
					m_PauseTimeMillis = m_MinPauseTimeMillis;
				}
			}
			// something has been send and there are still many items
			if (m_ItemsList.Count > m_MaxArrayLength)
			{
				m_PauseTimeMillis = (int) (m_PauseTimeMillis * m_DecreaseFactor);
				if (m_PauseTimeMillis < m_MinPauseTimeMillis)
				{
					m_PauseTimeMillis = m_MinPauseTimeMillis;
				}
			} 
		}
		
		/// <summary>
		/// Add Item to Queue
		/// </summary>
		public void Enqueue(T item)
		{
			lock(m_DisposeLock)
			{
				if (m_IsDisposed)
				{
					throw new System.InvalidOperationException("Cannot add item to a disposed instance of ThroughputQueue.");
				}
				// Discard state is only reevaluated while more than ten items are queued, so a
				// short queue never starts or stops discarding.
				if(m_DiscardAllowed && m_ItemsList.Count > 10)
				{
					lock(m_DiscardLock)
					{
						// MinValue means no send is in progress; it is below the threshold, so the
						// stop branch below can fire.
						System.TimeSpan timeAccumulated = System.TimeSpan.MinValue;
						if(m_FirstItemSendStart != DateTime.MinValue)
						{
							System.DateTime dtNow = DateTime.UtcNow;
							timeAccumulated = dtNow - m_FirstItemSendStart;
						}
						Brimeto.IS.Base.Messages.MEvent dMsg = null;
						if(!m_Discard && timeAccumulated > m_DiscardThreshold)
						{
							m_Discard = true;
							dMsg = new Brimeto.IS.Base.Messages.MEvent(
								new TextLogItem("ThroughputQueue for " + m_MyQInfoProvider.ProcessIdentifier,
								Groups.Group_Framework, DateTime.UtcNow, null,
								"ThroughputQueue_DiscardStart", Severity.Information, m_ItemsList.Count.ToString()));
						}
						if(m_Discard && timeAccumulated < m_DiscardThreshold)
						{
							m_Discard = false;
							dMsg = new Brimeto.IS.Base.Messages.MEvent(
								new TextLogItem("ThroughputQueue for " + m_MyQInfoProvider.ProcessIdentifier,
								Groups.Group_Framework, DateTime.UtcNow, null,
								"ThroughputQueue_DiscardStop", Severity.Information));
						}
						if(dMsg != null)
						{
							Brimeto.IS.Base.Notifier.INotifyServer server = Brimeto.IS.Base.Notifier.NotifyActivator.GetProcessNotify();
							if(server!=null)
							{
								((Brimeto.IS.Base.Notifier.IRemoteNotifyServer)server).PostMessage(dMsg);
							}
							try
							{
								System.Diagnostics.EventLog tempEventlog = new System.Diagnostics.EventLog("Application", ".", m_MyQInfoProvider.ProcessIdentifier);
								tempEventlog.WriteEntry(dMsg.LogItem.ToString(), dMsg.LogItem.Level == Severity.Error ? System.Diagnostics.EventLogEntryType.Error : System.Diagnostics.EventLogEntryType.Information);
								tempEventlog.Close();
							}
							catch{}
						}
						// While discarding, new items are dropped silently and are not added to
						// the size total.
						if(m_Discard)
						{
							return;
						}
					}
				}
				lock (m_ListLock)
				{
					int tempApproxSize = 0;
					if(item is Brimeto.IS.Base.ILogItem)
					{
						tempApproxSize = ((Brimeto.IS.Base.ILogItem)item).ApproxSize;
					}
					m_CurrentSize += tempApproxSize;
					m_ItemsList.Add(item);
				}
			}
		} // end of enqueue

		/// <summary>
		/// Peeks the first item in the list.
		/// </summary>
		/// <returns>the first item in the list (the default value for T if the list is empty)</returns>
		public T Peek()
		{
			lock (m_ListLock)
			{
				if(m_ItemsList.Count > 0)
				{
					return m_ItemsList[0];
				}
			}

			// For value types the default is indistinguishable from a queued default item; check
			// Length to tell them apart.
			return default(T);
		}

		long[] m_TimesPerItem = new long[MAX_TIMES];

		int[] m_ItemCounts = new int[MAX_COUNTS];

		double m_PauseTimeMillis = 1000;

		int m_MaxPauseTimeMillis = 1000;

		int m_MinPauseTimeMillis = 5;

		/// <summary>
		/// Pausing time for next bunch of messages
		/// </summary>
		public double PauseTimeMillis
		{
			get
			{
				return m_PauseTimeMillis;
			}
		}

		/// <summary>
		/// Duration of time last set of items took
		/// </summary>
		public System.TimeSpan TimePerItem
		{
			get
			{
				return new System.TimeSpan(m_TimesPerItem[m_TimesIndex]);
			}
		}

		/// <summary>
		/// Approximate size of all queued items
		/// </summary>
		public int ApproxSize
		{
			get
			{
				lock (m_ListLock)
				{
					return m_CurrentSize;
				}
			}
		}

		/// <summary>
		/// The number of items in the queue.
		/// </summary>
		public int Length
		{
			get
			{
				// Read without m_ListLock, so the value can be stale while the worker removes
				// items.
				return m_ItemsList.Count;
			}
		}

		/// <summary>
		/// The name of the type of Entries the queue holds.
		/// </summary>
		public string TypeName
		{
			get
			{
				return m_Typename;
			}
		}

		/// <summary>
		/// Approximate size of all queued items after disposing (leftover).
		/// </summary>
		/// <returns></returns>
		public int GetApproxSizeAfterDisposed()
		{
			lock (m_DisposeLock)
			{
				if (m_IsDisposed)
				{
					return m_CurrentSize;
				}
				return 0;
			}
		}

		/// <summary>
		/// Returns the live internal list, not a copy, and null before Dispose.
		/// </summary>
		public System.Collections.Generic.List<T> GetItemsAfterDisposed()
		{
			lock (m_DisposeLock)
			{
				if (m_IsDisposed)
				{
					return m_ItemsList;
				}
				return null;
			}
		}

		/// <summary>
		/// Only sets the flag and stops the timer; the worker leaves after its current sleep and
		/// queued items stay readable through GetItemsAfterDisposed.
		/// </summary>
		public void Dispose()
		{
			lock(m_DisposeLock)
			{
				if(m_IsDisposed)
				{
					return;
				}
				m_IsDisposed = true;				
			}
			lock(m_DisposeLock)
			{
				lock(m_TimerLock)
				{
					m_CurrentItems = null;
				}
				if(m_DeadlockTimer != null)
				{
					m_DeadlockTimer.Stop();
					m_DeadlockTimer.Dispose();
					m_DeadlockTimer = null;
				}
			}
		}

		/// <summary>
		/// pauseTimeMillis of zero or more overrides the adaptive pause for the next round; a
		/// negative value keeps the adaptation. numTransferred counts leading items that were
		/// written. A non-null error counts toward the error threshold.
		/// </summary>
		public delegate bool ThroughputQueueEventHandler(T[] items, out int pauseTimeMillis, int approxSizeInBytes, out int numTransferred, string typeName, out System.Nullable<DALError> error);
	} // end of class
} // end of namespace
