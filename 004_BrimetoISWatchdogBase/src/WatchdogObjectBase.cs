/*
 * Tracks the running and health state of one object reached over .NET Remoting, raising an event
 * on each change and optionally scheduling automatic restarts. Setting RunningState to Running
 * calls ReAttachMonitoredObject, which rereads the URI, starts a background Poll thread, connects,
 * reads initial health and subscribes to remote health events; failures fall back to a one-shot
 * reattach timer. Poll pings on a separate thread each cycle and reports NotRunning after enough
 * consecutive timeouts. Entering Unhealthy or NotRunning may queue an AutoRestart work item, which
 * waits, calls the virtual Restart or Start, and is cancelled by newer schedules through a shared
 * flag dictionary.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Timers;
using System.Threading;
using System.Runtime.Remoting;
using System.Net.Sockets;

using Brimeto.IS.Base;
using Brimeto.IS.Base.Watchdog;

namespace Brimeto.IS.Watchdog.Base
{
	public abstract class WatchdogObjectBase : IDisposable
	{
		/// <summary>
		/// Only props is checked; objectProps, watchdog and the URI are stored as given.
		/// ownComponent decides whether Dispose also disposes monitoredComponent.
		/// </summary>
		public WatchdogObjectBase(IWDObjectProperties objectProps, IDisposable monitoredComponent, bool ownComponent, WatchdogProperties props, String remoteMessageReceiverUri,IWatchdog watchdog)
		{
			this.m_WDObjectProps = objectProps;
			this.m_MonitoredComponent = monitoredComponent;
			this.m_DisposeMonitoredComponent = ownComponent;
			if (props == null)
			{
				throw new ArgumentException("Cannot create Watchdog Object without watchdog properties.");
			}
			this.m_Props = props;
			this.m_RemoteMessageReceiverUri = remoteMessageReceiverUri;
			this.m_Watchdog = watchdog;
		}

		private string m_RemoteMessageReceiverUri;
		private IWatchdog m_Watchdog;

		private HealthChangeReasons m_HealthChangeReason = HealthChangeReasons.Unknown;
		private HealthState m_CurrentHealthState;
		private RunningState m_CurrentRunningState;
		/// <summary>
		/// Set when an automatic restart is scheduled and cleared when it runs or auto restart is
		/// switched off; copied into each state event.
		/// </summary>
		private DateTime? m_RestartUtc = null;
		private string m_ErrorOriginName = "TSA Object";

		private IMonitoredObject m_MonitoredObject;
		private IDisposable m_MonitoredComponent;
		private bool m_DisposeMonitoredComponent;
		private WatchdogProperties m_Props;
		private IWDObjectProperties	m_WDObjectProps;
		private System.Timers.Timer m_ReattachTimer;
		private Thread m_PollingThread;
		/// <summary>
		/// Consecutive ping timeouts; a ping success or ResetPollingFailCounter sets it back to 0.
		/// </summary>
		private UInt16 m_PollFailedCount = 0;
		
		/// <summary>
		/// Set by ReAttachMonitoredObject to end the current Poll loop from either of its two
		/// waits.
		/// </summary>
		private AutoResetEvent m_ReAttachSignal = new AutoResetEvent(false);
		/// <summary>
		/// Set by the ping thread once AnswerPing returns.
		/// </summary>
		private AutoResetEvent m_PollSuccessSignal = new AutoResetEvent(false);
		private Thread m_PingThread;
		/// <summary>
		/// Maps each AutoRestart thread to a cancel flag; a new schedule flags all existing entries
		/// true so only the newest acts. The dictionary is also its own lock.
		/// </summary>
		private Dictionary<Thread, bool> m_RestartThreads_AbortDict = new Dictionary<Thread, bool>();
		/// <summary>
		/// Checked by the Poll loop on its own thread, so Dispose ends polling at the next cycle.
		/// </summary>
		private volatile bool m_IsDisposed = false;

		#region public
		public IWDObjectProperties WDObjectProperties
		{
			get { return m_WDObjectProps; }
			// Compares with Equals, so an equal object changes nothing; PropertiesChanging runs
			// while the field still holds the old props.
			set
			{
				if (!value.Equals(m_WDObjectProps))
				{
					this.PropertiesChanging(value);
					// Turning auto restart on schedules a restart at once using the new props;
					// turning it off drops the announced RestartUtc, and a pending AutoRestart
					// then skips its work because it rereads AutoRestart after sleeping.
					if (m_WDObjectProps.CanAutoRestart && !m_WDObjectProps.AutoRestart && value.CanAutoRestart && value.AutoRestart)
					{
						m_WDObjectProps = value;
						AutoRestartIfNecessary();
					}
					else if (m_WDObjectProps.CanAutoRestart && m_WDObjectProps.AutoRestart && value.CanAutoRestart && !value.AutoRestart)
					{
						m_WDObjectProps = value;
						this.RestartUtc = null;
					}
					else
					{
						m_WDObjectProps = value;
					}
				}
			}
		}
		public DateTime? RestartUtc
		{
			get { return this.m_RestartUtc; }
			protected set { this.m_RestartUtc = value; }
		}
		protected WatchdogProperties Properties
		{
			get
			{
				return this.m_Props;
			}
		}
		protected IDisposable MonitoredComponent
		{
			get
			{
				lock (this.m_MonitoredComponentLock)
				{
					return this.m_MonitoredComponent;
				}
			}
			set
			{
				lock (this.m_MonitoredComponentLock)
				{
					this.m_MonitoredComponent = value;
				}
			}
		}
		private object m_MonitoredComponentLock = new Object();
		/// <summary>
		/// Takes the component out in one step, so of two callers only one gets it.
		/// </summary>
		protected IDisposable TakeMonitoredComponent()
		{
			lock (this.m_MonitoredComponentLock)
			{
				IDisposable component = this.m_MonitoredComponent;
				this.m_MonitoredComponent = null;
				return component;
			}
		}
		public HealthChangeReasons HealthChangeReason
		{
			get { return this.m_HealthChangeReason; }
			protected set
			{
				// Raises HealthChanging with old and new health both equal to the current state,
				// marking a reason-only change; the field changes after the event, so handlers
				// reading the property still see the old reason.
				if (this.m_HealthChangeReason != value)
				{
					if (this.HealthChanging != null)
					{
						this.HealthChanging(this, new HealthEventArgs(this.m_CurrentHealthState, this.m_CurrentHealthState, value));
					}
					this.m_HealthChangeReason = value;
				}
			}
		}

		public HealthState HealthState
		{
			get { return this.m_CurrentHealthState; }
			protected set
			{
				if (this.m_CurrentHealthState != value)
				{
					// The restart is scheduled first, so the event for this change carries the new RestartUtc.
					if (value == HealthState.Unhealthy)
					{
						AutoRestartIfNecessary();
					}
					// The event carries the reason as it stands, so callers that want a new reason
					// reported must set HealthChangeReason first.
					HealthEventArgs args = new HealthEventArgs(value, this.m_CurrentHealthState, this.m_HealthChangeReason);
					args.RestartUtc = this.RestartUtc;
					if (this.HealthChanging != null)
					{
						this.HealthChanging(this, args);
					}
					this.m_CurrentHealthState = value;
				}
			}
		}
		protected void ResetPollingFailCounter()
		{
			this.m_PollFailedCount = 0;
		}
		
		public RunningState RunningState
		{
			get { return this.m_CurrentRunningState; }
			protected set
			{
				if (this.m_CurrentRunningState != value)
				{
					// Going to NotRunning schedules a restart and resets health and reason to
					// Unknown before the running event is raised.
					if (value == RunningState.NotRunning)
					{
						AutoRestartIfNecessary();
						this.HealthChangeReason = HealthChangeReasons.Unknown;
						this.HealthState = HealthState.Unknown;
					}
					RunningEventArgs args = new RunningEventArgs(value, m_CurrentRunningState);
					args.RestartUtc = this.RestartUtc;

					if (this.RunningStateChanging != null)
					{
						this.RunningStateChanging(this, args);
					}

					// Stored before entering Running starts the attach and polling, as Poll only
					// loops while RunningState is Running.
					this.m_CurrentRunningState = value;
					if (value == RunningState.Running)
					{
						this.ReAttachMonitoredObject();
					}
				}
			}
		}
		public WDObjectState State
		{
			get
			{
				return new WDObjectState(this.HealthState, this.RunningState, this.HealthChangeReason,this.RestartUtc);
			}
		}


		public event EventHandler<HealthEventArgs> HealthChanging;
		public event EventHandler<RunningEventArgs> RunningStateChanging;
		#endregion
		
		#region protected
		
		protected abstract void PropertiesChanging(IWDObjectProperties newProps);

		#endregion
		
		#region private
		/// <summary>
		/// Runs on the background polling thread until the URI is null, RunningState leaves
		/// Running, or the object is disposed. Each cycle waits the poll interval, then pings and
		/// waits up to the poll timeout. Example: a 5 s rate, 2 s timeout and threshold 3 report
		/// NotRunning after three unanswered pings, about 21 s.
		/// </summary>
		private void Poll()
        {
            try
            {
				while (this.m_WDObjectProps.Uri != null && this.RunningState == RunningState.Running && !m_IsDisposed)
				{
					if (this.m_ReAttachSignal.WaitOne(this.m_Props.UpdateRateSeconds_PollResponsiveness * 1000, true))
					{
						return;
					}

					// A ping still running from a timed-out cycle is aborted and joined before the
					// next starts; after a success the field is already null.
					if (m_PingThread != null)
					{
						m_PingThread.Abort();
						m_PingThread.Join();
						m_PingThread = null;
					}
					m_PollSuccessSignal.Reset();
					IMonitoredObject monObj = null;
					try
					{
						if (RemoteUri.IsLocalUri(m_WDObjectProps.Uri))
						{
							monObj = (IMonitoredObject)RemotingServices.Connect(typeof(IMonitoredObject), RemoteUri.MakeLocalhostUri(this.m_WDObjectProps.Uri));
						}
						else
						{
							monObj = (IMonitoredObject)RemotingServices.Connect(typeof(IMonitoredObject), this.m_WDObjectProps.Uri);
						}
					}
					catch (NullReferenceException)
					{
						// A null or missing URI ends polling instead of counting as a failed ping.
						break;
					}
					catch (ArgumentNullException)
					{
						break;
					}
					// AnswerPing runs on its own thread so a hung remote call cannot hold this
					// loop past the timeout.
					ParameterizedThreadStart pts = new ParameterizedThreadStart(GetPingAnswer);
					m_PingThread = new Thread(pts);
					m_PingThread.IsBackground = true;
					m_PingThread.Name = "Waiting for Ping Answer on " + m_WDObjectProps.Uri;
					m_PingThread.Start(monObj);

					WaitHandle[] signals = { this.m_ReAttachSignal, m_PollSuccessSignal };
					// WaitAny returns the lowest signalled index, so a reattach request wins over
					// a simultaneous ping success.
					switch (WaitHandle.WaitAny(signals, this.m_Props.TimeoutSeconds_PollResponsiveness * 1000, true))
					{
						case 0:
							//m_ReAttachSignal!
							return;
						case WaitHandle.WaitTimeout:
							//Both signals timed out!
							m_PollFailedCount++;
							break;
						case 1:
							//m_PollSuccessSignal!
							this.m_PollFailedCount = 0;
							this.m_PingThread = null;
							break;
					}
					
					// Reporting NotRunning also ends this loop, whose condition requires Running,
					// and may schedule an auto restart.
					if (this.m_PollFailedCount >= this.m_Props.FailThreshold_ConsecutivePolls)
					{
						this.RunningState = RunningState.NotRunning;
					}
				}
			}
			catch (Exception ex)
			{
                ErrorManager.FireErrorOccurred(m_ErrorOriginName, WatchdogAction.PollingStopException, null, ex);
			}
        }

		/// <summary>
		/// Signals success only when AnswerPing returns; socket, remoting and abort exceptions
		/// count as no answer, so Poll sees a timeout.
		/// </summary>
		void GetPingAnswer(Object state)
		{
			IMonitoredObject monObj = (IMonitoredObject)state;
			try
			{
				monObj.AnswerPing(); 
				m_PollSuccessSignal.Set();				
			}
			catch (SocketException)
			{
			}
			catch (RemotingException)
			{
			}
			catch (System.Threading.ThreadAbortException)
			{
			}
			catch (Exception ex)
			{
                ErrorManager.FireErrorOccurred(m_ErrorOriginName, WatchdogAction.PollingStopException, null, ex);
			}
		}

		/// <summary>
		/// Serialises reattach runs from the Running transition and the reattach timer.
		/// </summary>
		private object m_ReattachLock = new Object();
		
		private void ReAttachMonitoredObject(object sender, ElapsedEventArgs e)
		{
			this.ReAttachMonitoredObject();
		}
		
		/// <summary>
		/// Tears down any earlier subscription and polling thread, then rereads the URI and either
		/// connects or arms the reattach timer. The old Poll thread is joined before a new one is
		/// started, so at most one polls per object.
		/// </summary>
		private void ReAttachMonitoredObject()
		{
			lock (this.m_ReattachLock)
			{
				try
				{
					// Health becomes Unknown before the reason becomes NoConnection, so that
					// health event still carries the previous reason.
					if (this.m_MonitoredObject != null)
					{
						this.m_Watchdog.ReleaseDelegate(MessageType.MonitoredObjectHealthChanging, this.m_WDObjectProps.Identifier, new EventHandler<HealthEventArgs>(this.m_MonitoredObject_HealthChanged));
						try
						{
							((IRemoteMessageSender)this.m_MonitoredObject).ReleaseEventHandler(MessageType.MonitoredObjectHealthChanging, this.m_RemoteMessageReceiverUri, this.m_WDObjectProps.Identifier);
						}
						catch
						{
							//EventSink could have been collected already -> remote failure
							//  more detailed exception would be socketexception, but we want to avoid failing hard
						}
						this.m_MonitoredObject = null;
						this.HealthState = HealthState.Unknown;
						this.HealthChangeReason = HealthChangeReasons.NoConnection;
					}
                    if (this.m_PollingThread != null)
                    {
						this.m_ReAttachSignal.Set();
						this.m_PollingThread.Join();
						this.m_PollingThread = null;
						// A Poll that had already ended leaves the signal set, which would end the next one at once.
						this.m_ReAttachSignal.Reset();
					}
					// The URI is reread on every attempt, so a changed registry entry takes effect
					// on the next reattach.
					this.m_WDObjectProps.ReadUriFromRegistry();
					if (this.m_WDObjectProps.Uri == null)
					{
						this.HealthChangeReason = HealthChangeReasons.NoUri;
						this.HealthState = HealthState.Unknown;
						StartReattachTimer();
					}
					else
					{
						// Polling starts before connecting and keeps pinging even if the
						// connection attempt below fails.
						if (this.m_PollingThread == null)
						{
							ThreadStart DoPolling = new ThreadStart(this.Poll);
							this.m_PollingThread = new Thread(DoPolling);
							this.m_PollingThread.IsBackground = true;
							this.m_PollingThread.Name = "Polling Monitored Object at " + this.m_WDObjectProps.Uri;
							this.m_PollingThread.Start();
						}
						try
						{
							if (RemoteUri.IsLocalUri(m_WDObjectProps.Uri))
							{
								this.m_MonitoredObject = (IMonitoredObject)RemotingServices.Connect(typeof(IMonitoredObject), RemoteUri.MakeLocalhostUri(this.m_WDObjectProps.Uri));
							}
							else
							{
							this.m_MonitoredObject = (IMonitoredObject)RemotingServices.Connect(typeof(IMonitoredObject), this.m_WDObjectProps.Uri);
							}
							// Initial health comes from the Healthy property; later changes arrive
							// through the remote event registered next.
							if (this.m_MonitoredObject.Healthy)
							{
								this.HealthState = HealthState.Healthy;
							}
							else
							{
								this.HealthState = HealthState.Unhealthy;
							}
							((IRemoteMessageSender)this.m_MonitoredObject).RegisterEventHandler(MessageType.MonitoredObjectHealthChanging, this.m_RemoteMessageReceiverUri, this.m_WDObjectProps.Identifier);
							this.m_Watchdog.RegisterDelegate(MessageType.MonitoredObjectHealthChanging, this.m_WDObjectProps.Identifier, new EventHandler<HealthEventArgs>(this.m_MonitoredObject_HealthChanged));
						}
						catch (RemotingException)
						{
							// Connection failures leave health Unknown and retry after
							// UpdateRateSeconds_HealthConnect seconds through the timer.
							this.HealthChangeReason = HealthChangeReasons.NoConnection;
							this.HealthState = HealthState.Unknown;
							StartReattachTimer();
						}
						catch (SocketException)
						{
							this.HealthChangeReason = HealthChangeReasons.NoConnection;
							this.HealthState = HealthState.Unknown;
							StartReattachTimer();
						}
						catch (Exception ex)
						{
							ErrorManager.FireErrorOccurred(m_ErrorOriginName, WatchdogAction.ReatachMonitoredObjectException, null, ex);
							StartReattachTimer();
						}
					}
				}
				catch (Exception ex)
				{
					ErrorManager.FireErrorOccurred(m_ErrorOriginName, WatchdogAction.ReatachMonitoredObjectException, null, ex);
				}
			}
		}

		/// <summary>
		/// The timer is one-shot and calls ReAttachMonitoredObject when it elapses. Example:
		/// UpdateRateSeconds_HealthConnect of 10 gives a 10000 ms interval.
		/// </summary>
		private void StartReattachTimer()
		{
			if (this.m_ReattachTimer != null)
			{
				this.m_ReattachTimer.Interval = this.m_Props.UpdateRateSeconds_HealthConnect * 1000;
			}
			else
			{
				this.m_ReattachTimer = new System.Timers.Timer(this.m_Props.UpdateRateSeconds_HealthConnect * 1000);
				this.m_ReattachTimer.Elapsed += new ElapsedEventHandler(this.ReAttachMonitoredObject);
				this.m_ReattachTimer.AutoReset = false;
				this.m_ReattachTimer.Start();
			}
		}
		#endregion	
		
		#region IDisposable Members
		~WatchdogObjectBase()
		{
			this.Dispose();
		}
		/// <summary>
		/// Sets the disposed flag first so Poll stops at its next check, then stops the timer,
		/// disposes the component only when owned, unsubscribes from a connected object and closes
		/// both wait handles.
		/// </summary>
		public virtual void Dispose()
		{
			m_IsDisposed = true;
			GC.SuppressFinalize(this);
			if (this.m_ReattachTimer != null)
			{
				this.m_ReattachTimer.Stop();
				this.m_ReattachTimer.Dispose();
				this.m_ReattachTimer = null;
			}
			if (this.m_DisposeMonitoredComponent && this.m_MonitoredComponent != null)
			{
				this.m_MonitoredComponent.Dispose();
			}
			if (this.m_MonitoredObject != null)
			{
				try
				{
					this.m_Watchdog.ReleaseDelegate(MessageType.MonitoredObjectHealthChanging, this.m_WDObjectProps.Identifier, new EventHandler<HealthEventArgs>(this.m_MonitoredObject_HealthChanged));
					((IRemoteMessageSender)this.m_MonitoredObject).ReleaseEventHandler(MessageType.MonitoredObjectHealthChanging, this.m_RemoteMessageReceiverUri, this.m_WDObjectProps.Identifier);
				}
				catch (SocketException)
				{
					//monitored object has probably already been disposed
				}
				catch (RemotingException)
				{
					//monitored object has probably already been disposed
				}
			}
			if (this.m_PollSuccessSignal != null)
			{
				this.m_PollSuccessSignal.Close();
			}
			if (this.m_ReAttachSignal != null)
			{
				this.m_ReAttachSignal.Close();
			}
		}
		#endregion

		/// <summary>
		/// Reason is applied before state, so the HealthChanging event for the new state carries
		/// the remote reason.
		/// </summary>
		private void m_MonitoredObject_HealthChanged(object sender, HealthEventArgs e)
		{
			this.HealthChangeReason = e.ReasonForChange;
			this.HealthState = e.NewState;
		}

		/// <summary>
		/// Acts only when restarting is both allowed and enabled: announces RestartUtc as now plus
		/// TimeoutSeconds_Restart (for example now plus 30 s), flags every pending AutoRestart as
		/// cancelled and queues a fresh one.
		/// </summary>
		private void AutoRestartIfNecessary()
		{
			if (this.WDObjectProperties.CanAutoRestart && this.WDObjectProperties.AutoRestart)
			{
				DateTime utcNow = DateTime.UtcNow;
				DateTime restartDateTime = utcNow + new TimeSpan(0, 0, (int)m_Props.TimeoutSeconds_Restart);				
				this.RestartUtc = restartDateTime;

				lock (this.m_RestartThreads_AbortDict)
				{
					// Keys are copied first because assigning through the indexer while
					// enumerating the key collection would invalidate the enumerator.
					List<Thread> existingrestartThreads = new List<Thread>(this.m_RestartThreads_AbortDict.Keys);
					foreach (Thread existingThread in existingrestartThreads)
					{
						this.m_RestartThreads_AbortDict[existingThread] = true;
					}
				}
				ThreadPool.QueueUserWorkItem(AutoRestart);
			}
		}
		/// <summary>
		/// The thread for auto restart
		/// </summary>
		private void AutoRestart(object state)
		{
			// Registers itself with a false flag, sleeps TimeoutSeconds_Restart, and quits if a
			// newer schedule has flagged it.
			Thread currThread = Thread.CurrentThread;
			lock (this.m_RestartThreads_AbortDict)
			{
				this.m_RestartThreads_AbortDict.Add(currThread, false);
			}

			try
			{
				Thread.Sleep(1000 * this.m_Props.TimeoutSeconds_Restart);
				lock (this.m_RestartThreads_AbortDict)
				{
					if (this.m_RestartThreads_AbortDict[currThread])
						return;
				}
				
				//if it is still (auto)restarting and not healthy, restart it
				if (this.WDObjectProperties.AutoRestart)
				{
					// A running but unhealthy object is restarted and one not running is started,
					// with RestartUtc cleared before either call.
					if (this.RunningState == RunningState.Running && this.HealthState == HealthState.Unhealthy)
					{
						this.RestartUtc = null;
						this.Restart();
					}
					if (this.RunningState == RunningState.NotRunning)
					{
						this.RestartUtc = null;
						this.Start();
					}

					// A second wait gives Start time to work; if still NotRunning, cycling through
					// Unknown fires the NotRunning transition again, which may schedule another
					// attempt.
					Thread.Sleep(1000 * this.m_Props.TimeoutSeconds_Restart);
					lock (this.m_RestartThreads_AbortDict)
					{
						if (this.m_RestartThreads_AbortDict[currThread])
							return;
					}
					if (this.RunningState == RunningState.NotRunning)
					{
						// we MUST toggle the state in order to make the object reattach to the service,
						// so we always go from stopped, to unknown, to stopped.

						this.RunningState = RunningState.Unknown;
						this.RunningState = RunningState.NotRunning;
					}
				}
			}
			catch
			{
				throw;
			}
			finally
			{
				//if the current thread is aborted, it will actually stop here, after the exception has been thrown/catched
				lock (this.m_RestartThreads_AbortDict)
				{
					// Removal in finally drops the entry whether the method returns, throws or is
					// aborted.
					this.m_RestartThreads_AbortDict.Remove(currThread);
				}
			}
		}

		/// <summary>
		/// Empty by default; AutoRestart calls Start and Restart, so restarts do nothing unless a
		/// subclass overrides them.
		/// </summary>
		public virtual void Start()
		{
			
		}
		public virtual void Stop()
		{
			
		}
		public virtual void Restart()
		{
			
		}
	}
}
