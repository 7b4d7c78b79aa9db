/*
 * Runs one background MTA thread per remote authority that drains a message queue and posts each
 * message to its remote notify client. EnqueueMessage adds to the queue and signals an auto-reset
 * event, and Run sends until the queue is empty, trims it and waits on that event again. Socket
 * and remoting failures go to HandleSendError, which reports the client as missing once per outage
 * and then either caches the message or, after a minute, releases the client and ends the thread.
 * The first successful send after an outage reports the client as found again.
 */
using System;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Threading;

using Brimeto.IS.Base.Messages;
using Brimeto.IS.Logging;

namespace Brimeto.IS.Base.Notifier.Internal
{
	internal class RemotePosterThread : IDisposable
	{
		/// <summary>
		/// The thread is started last because Run reads the queue, trace switch and settings
		/// assigned above it.
		/// </summary>
		public RemotePosterThread( string remoteAuthority, bool useFixedConnection, INotifyServer notifyServer )
		{
			m_NotifyServer = notifyServer;
			m_StopEnqueueMode = false;
			m_RemoteAuthority = remoteAuthority;
			m_UseFixedConnection = useFixedConnection;

			m_TraceQueue = new TraceNotifySwitch( TraceCategory.RemoteQueue, remoteAuthority );
			m_WaitingMessageQueue = new MessageQueue( MaxQueueLength, m_TraceQueue );

			m_Thread = new Thread( new ThreadStart( this.Run ) );
			m_Thread.SetApartmentState( ApartmentState.MTA );
			m_Thread.Name = "RemotePoster (" + remoteAuthority + ")";

			m_Thread.Start();
		}

		~RemotePosterThread()
		{
			Dispose();
		}

		/// <summary>
		/// The queue is cleared before the abort so nothing more is sent, and Run resets the abort
		/// so the thread ends quietly. Join waits up to two seconds before the event it may be
		/// blocked on is closed.
		/// </summary>
		public void Dispose()
		{
			try
			{
				if( m_Thread != null )
				{
					m_WaitingMessageQueue.ClearQueue();
					m_Thread.Abort();
				}
			}
			finally
			{
				if( m_Thread != null )
				{
					m_Thread.Join( 2000 );
					m_WaitingMessageEvent.Close();
				}
				System.GC.SuppressFinalize( this );
			}
		}

		public void EnqueueMessage( INotifyMessage clonedMessage, IRemoteNotifyClient client )
		{
			bool stopState = false;
			// Stall detection only applies above 50 queued items. For example, a next dequeue time
			// of 12.5 is first recorded with the current time, and if later calls still see 12.5
			// after more than m_MaxQueueWorkingTime seconds, enqueueing stops.
			if( m_WaitingMessageQueue.Count > 50 )
			{
				double currentDequeueTime = m_WaitingMessageQueue.GetNextDequeueTime();
				if( currentDequeueTime == m_NextDequeueTime && currentDequeueTime > 0 )
				{
					if( (DateTime.Now - m_NextDequeueTag).TotalSeconds > m_MaxQueueWorkingTime )
						stopState = true;
				}
				else if( currentDequeueTime > 0 )
				{
					m_NextDequeueTime = currentDequeueTime;
					m_NextDequeueTag = DateTime.Now;
				}

				if( !m_StopEnqueueMode )
				{
					if( stopState )
					{
						EventLogger.Log( new string[] { m_NotifyServer.ComponentUri, m_RemoteAuthority },
										 Severity.Error,
										 m_NotifyServer.ComponentUri,
										 "Framework",
										 "NotifyServer_StopQueueing",
										 DateTime.UtcNow );

						m_StopEnqueueMode = true;
					}
				}
			}

			// Stop mode ends on any call that does not find a stall, whether the queue dropped to
			// 50 or fewer items or its next dequeue time changed.
			if( m_StopEnqueueMode && !stopState )
			{
				EventLogger.Log( new string[] { m_NotifyServer.ComponentUri, m_RemoteAuthority },
								 Severity.Error,
								 m_NotifyServer.ComponentUri,
								 "Framework",
								 "NotifyServer_StartQueueing",
								 DateTime.UtcNow );

				m_StopEnqueueMode = false;
			}

			// While stopped, new messages are dropped without being queued.
			if( m_StopEnqueueMode )
				return;

			m_WaitingMessageQueue.Enqueue( clonedMessage, client );

			if( m_TraceQueue.TraceInfo )
				m_TraceQueue.WriteMethod( "Enqueue() count=" + m_WaitingMessageQueue.Count, clonedMessage, RemoteUri.GetObjectUriName( RemotingServices.GetObjectUri( client as MarshalByRefObject ) ) );

			// An AutoResetEvent stays signalled if Run is not waiting yet, so a wake-up sent
			// during a send is not lost.
			m_WaitingMessageEvent.Set();
		}

		private void Run()
		{
			try
			{
				while( true )
				{
					while( m_WaitingMessageQueue.Count > 0 )
					{
						// get the next item out
						MessageQueueItem item = m_WaitingMessageQueue.Dequeue();
						INotifyMessage message = item.Message;
						IRemoteNotifyClient client = (IRemoteNotifyClient)item.Destination;

						if( m_TraceQueue.TraceInfo )
							m_TraceQueue.WriteMethod( "Dequeue&Send", message, RemoteUri.GetObjectUriName( RemotingServices.GetObjectUri( client as MarshalByRefObject ) ) );

						try
						{
							client.RemotePostMessage( message );

							// m_ClientMissing is only touched on the worker thread, so the found
							// notice is posted once per outage.
							if( m_ClientMissing )
							{
								m_ClientMissing = false;
								m_ClientMissingTime = DateTime.MinValue;

								string clientUri = RemotingServices.GetObjectUri( item.Destination as MarshalByRefObject );
								string clientName = RemoteUri.GetAuthority( clientUri );
								string clientChannel = RemoteUri.GetChannel( clientUri );

								// indicate that client is reachable again
								((IRemoteNotifyServer)m_NotifyServer).PostMessage( new MNotifyRemoteFound( clientChannel ) );
							}
						}
						catch( SocketException e )
						{
							// A true result means the client was released, so Run returns and the
							// thread ends.
							bool earlyReturn = HandleSendError( e, client as MarshalByRefObject, message );
							if( earlyReturn )
								return;
						}
						catch( System.Runtime.Remoting.RemotingException e )
						{
							bool earlyReturn = HandleSendError( e, client as MarshalByRefObject, message );
							if( earlyReturn )
								return;
						}
						catch( ThreadAbortException )
						{
							throw;
						}
						catch( Exception e )
						{
							EventLogger.Log( e, true, "Remote Poster Thread (" + m_NotifyServer.ComponentUri + " to " + m_RemoteAuthority + ")", Logging.Groups.Group_Framework, DateTime.UtcNow );
						}
					}

					m_WaitingMessageQueue.TrimMessageQueue();
					m_WaitingMessageEvent.WaitOne();
				}
			}
			catch( ThreadAbortException )
			{
				System.Threading.Thread.ResetAbort();
			}
		}

		/// <summary>
		/// Returns true only without a fixed connection, once the client has been missing for more
		/// than one minute.
		/// </summary>
		private bool HandleSendError( Exception e, MarshalByRefObject client, object message )
		{
			// get the URI for the given remote object. We can't use sessionInfo for this because the server has already
			// updated the remote object reference with it's own session object
			string clientUri = RemotingServices.GetObjectUri( client );
			string clientName = RemoteUri.GetAuthority( clientUri );
			string clientChannel = RemoteUri.GetChannel( clientUri );

			if( m_TraceQueue.TraceError )
				m_TraceQueue.Error( e.Message, "Send Error!" );

			if( !m_ClientMissing )
			{
				m_ClientMissing = true;
				m_ClientMissingTime = DateTime.Now;

				// The fault code is the last trace route entry, so with three entries it is index
				// 2, and it stays empty when the list is empty.
				string remoteFaultCode = string.Empty;
				MBaseMessage notifyMessage = (MBaseMessage)message;
				if( notifyMessage.TraceRouteList.Count > 0 )
				{
					int lastElement = notifyMessage.TraceRouteList.Count;
					remoteFaultCode = (string)notifyMessage.TraceRouteList[ lastElement - 1 ];
				}

				// indicate that client is not reachable
				((IRemoteNotifyServer)m_NotifyServer).PostMessage( new MNotifyRemoteMissing( clientChannel, remoteFaultCode ) );
			}

			// With a fixed connection the client is never released, so every failure caches a
			// cacheable message again.
			if( m_UseFixedConnection )
			{
				// cache this message so that it can be sent after the server restarts
				ICacheNotifyMessage cnMessage = message as ICacheNotifyMessage;
				if( cnMessage != null )
					cnMessage.WriteItem( clientName );
			}
			else
			{
				// The minute counts from the first failure of the outage. A failure at 0 s is
				// kept, and a later one at 65 s releases the client.
				TimeSpan span = new TimeSpan( 0, 0, 1, 0 );
				// remote object is still unavailable after some time, release it
				if( ( DateTime.Now - m_ClientMissingTime ) > span )
				{
					if( m_TraceQueue.TraceError )
						m_TraceQueue.Error( e.Message, "Send Error! Disconnecting " + clientName );

					// release the client
					RemotePoster.ReleaseClient( clientName );

					return true;
				}
			}
			return false;
		}

		private const int RetryDelay = 10; // seconds

		private const int MaxQueueLength = 0;	// 0 => no limit
		/// <summary>
		/// A queue stuck at the same next dequeue time for longer than this stops further
		/// enqueueing.
		/// </summary>
		private static int m_MaxQueueWorkingTime = 600; // in seconds

		private readonly AutoResetEvent m_WaitingMessageEvent = new AutoResetEvent( false );
		private readonly MessageQueue	m_WaitingMessageQueue;

		private readonly bool m_UseFixedConnection = true;

		private INotifyServer m_NotifyServer;

		private bool	m_ClientMissing;
		private DateTime m_ClientMissingTime;

		private string m_RemoteAuthority;
		private readonly Thread m_Thread;

		private readonly TraceNotifySwitch m_TraceQueue;

		/// <summary>
		/// Starting at -1 means the first positive dequeue time seen is always recorded as new.
		/// </summary>
		private double m_NextDequeueTime = -1.0;
		private DateTime m_NextDequeueTag;
		/// <summary>
		/// Set and cleared only inside EnqueueMessage, so it changes state only when messages are
		/// enqueued.
		/// </summary>
		private bool m_StopEnqueueMode;
	}
}
