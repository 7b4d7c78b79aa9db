/*
 * Keeps, for each MessageType, a list of remote receivers identified by URI and key, and pushes
 * messages to them over .NET Remoting. RegisterEventHandler and ReleaseEventHandler add and remove
 * entries. SendMessageToReceiver connects to each listed receiver in turn and calls it. It may
 * drop a receiver that fails, depending on the limits the constructor set. All three public
 * methods lock the receiver dictionary, and drops during sending happen inside that lock.
 * Exceptions other than socket or remoting failures go to the optional error callback.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Net.Sockets;

namespace Brimeto.IS.Base.Watchdog
{
	public class RemoteMessageSender: IRemoteMessageSender
	{
		/// <summary>
		/// MinValue means no timeout limit, and RemoveIfNecessary then skips its age check. The
		/// failCount-only constructor leaves the field at this value.
		/// </summary>
		private TimeSpan m_Timeout = TimeSpan.MinValue;
		/// <summary>
		/// Zero means no failure-count limit. The constructors that set this field reject values
		/// below 1.
		/// </summary>
		private int m_FailCount = 0;
		private Dictionary<MessageType, List<Rcvr>> m_MessageReceivers = new Dictionary<MessageType, List<Rcvr>>();
		private EventHandler<ErrorEventArgs> m_ErrorCallback = null;

		public RemoteMessageSender(TimeSpan timeout)
		{
			if ( timeout == TimeSpan.MinValue ) { throw new ArgumentException(); }

			m_Timeout = timeout;
		}

		public RemoteMessageSender(int failCount)
		{
			if ( failCount < 1 ) { throw new ArgumentException(); }

			m_FailCount = failCount;
		}

		/// <summary>
		/// Chaining to the failCount constructor makes this constructor validate and set both
		/// limits.
		/// </summary>
		public RemoteMessageSender(TimeSpan timeout, int failCount): this(failCount)
		{
			if ( timeout == TimeSpan.MinValue ) { throw new ArgumentException(); }

			m_Timeout = timeout;
		}

		/// <summary>
		/// Only one callback is kept, so a later call replaces the earlier one and passing null
		/// turns reporting off.
		/// </summary>
		public void SetErrorCallback ( EventHandler<ErrorEventArgs> callback )
		{
			m_ErrorCallback = callback;
		}

		public void RegisterEventHandler(MessageType msgType, string uri, string key)
		{
			lock ( m_MessageReceivers )
			{
				// The Rcvr constructor throws ArgumentException for a null or empty uri or key,
				// before any list is created for msgType.
				Rcvr rcvr = new Rcvr(uri, key);
				List<Rcvr> rcvrList = null;

				m_MessageReceivers.TryGetValue(msgType, out rcvrList);

				if ( rcvrList == null )
				{
					rcvrList = new List<Rcvr>();
					m_MessageReceivers.Add(msgType, rcvrList);
				}

				// Contains compares by Uri and Key through Rcvr.Equals. Registering the same pair
				// again therefore keeps the existing entry with its fail count and last-success
				// time.
				if ( !rcvrList.Contains(rcvr) )
				{
					rcvrList.Add(rcvr);
				}
			}
		}

		public void ReleaseEventHandler(MessageType msgType, string uri, string key)
		{
			lock ( m_MessageReceivers )
			{
				List<Rcvr> rcvrList = null;

				m_MessageReceivers.TryGetValue(msgType, out rcvrList);

				if ( rcvrList != null )
				{
					Rcvr rcvr = new Rcvr(uri, key);

					// The freshly built Rcvr matches a stored one by value. Releasing a pair that
					// was never registered does nothing.
					if ( rcvrList.Contains(rcvr) )
					{
						rcvrList.Remove(rcvr);
					}
				}
			}
		}

		public void SendMessageToReceiver(MessageType msgType, object sender, EventArgs e)
		{
			lock ( m_MessageReceivers )
			{
				List<Rcvr> rcvrList = null;

				m_MessageReceivers.TryGetValue(msgType, out rcvrList);

				if ( rcvrList != null )
				{
					// The loop works on a copy because RemoveIfNecessary may remove entries from
					// rcvrList while the loop is running.
					foreach ( Rcvr rcvr in rcvrList.ToArray() )
					{
						try
						{
							IRemoteMessageReceiver  rcvrObj = null;

							// URIs that RemoteUri reports as local are passed through
							// MakeLocalhostUri before connecting. Other URIs are used as given.
							if ( RemoteUri.IsLocalUri(rcvr.Uri) )
							{
								rcvrObj = ( IRemoteMessageReceiver ) RemotingServices.Connect(typeof(IRemoteMessageReceiver), RemoteUri.MakeLocalhostUri(rcvr.Uri));
							}
							else
							{
								rcvrObj = ( IRemoteMessageReceiver ) RemotingServices.Connect(typeof(IRemoteMessageReceiver), rcvr.Uri);
							}

							rcvrObj.Call( sender, e, msgType, rcvr.Key );

							// A successful call resets the failure count and refreshes the
							// timestamp that the timeout check in RemoveIfNecessary measures from.
							rcvr.LastSucceedCallUtc = DateTime.UtcNow;

							rcvr.FailCount = 0;
						}
                        catch (SocketException)
                        {
                            // Only connection-level failures count against a receiver and can drop
                            // it. An exception of any other kind never removes a receiver.
                            rcvr.FailCount++;
                            RemoveIfNecessary(msgType, rcvr);
                        }
						catch (RemotingException)
						{
							rcvr.FailCount++;
							RemoveIfNecessary(msgType, rcvr);
						}
						catch ( Exception ex )
						{
							// Other exceptions are reported with a null sender and the message
							// type's name as Id. Without a callback they are swallowed and the
							// loop moves on to the next receiver.
							if ( m_ErrorCallback != null )
							{
								m_ErrorCallback.Invoke(null, new ErrorEventArgs(msgType.ToString(), WatchdogAction.FireRemoteEventErrorOccurred, null, ex));
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Runs inside SendMessageToReceiver's lock after a failure, and each limit that is set can
		/// remove the receiver on its own. With failCount 3 the test is strictly greater, so
		/// removal happens on the fourth consecutive failure. With a one-minute timeout, a receiver
		/// whose last success, or registration, was over a minute ago is removed at its next
		/// failure.
		/// </summary>
		private void RemoveIfNecessary(MessageType msgType, Rcvr rcvr)
		{
			if ( m_FailCount > 0 )
			{
				if ( rcvr.FailCount > m_FailCount )
				{
					List<Rcvr> rcvrList = null;

					m_MessageReceivers.TryGetValue(msgType, out rcvrList);

					if ( rcvrList != null )
					{
						if ( rcvrList.Contains(rcvr) )
						{
							rcvrList.Remove(rcvr);
						}
					}
				}
			}

			if ( m_Timeout > TimeSpan.MinValue )
			{
				TimeSpan span = DateTime.UtcNow - rcvr.LastSucceedCallUtc;

				if ( span > m_Timeout )
				{
					List<Rcvr> rcvrList = null;

					m_MessageReceivers.TryGetValue(msgType, out rcvrList);

					if ( rcvrList != null )
					{
						if ( rcvrList.Contains(rcvr) )
						{
							rcvrList.Remove(rcvr);
						}
					}
				}
			}
		}

		/// <summary>
		/// A mutable entry per registration. Equality uses only Uri and Key, while FailCount and
		/// LastSucceedCallUtc track health.
		/// </summary>
		private class Rcvr
		{
			public string Uri;
			public DateTime LastSucceedCallUtc;
			public int FailCount;
			public string Key;

			public Rcvr(string uri, string key)
			{
				if ( string.IsNullOrEmpty(uri) ) { throw new ArgumentException(); }
				if ( string.IsNullOrEmpty(key) ) { throw new ArgumentException(); }

				Uri = uri;
				LastSucceedCallUtc = DateTime.UtcNow;
				FailCount = 0;
				Key = key;
			}

			public override int GetHashCode()
			{
				return base.GetHashCode();
			}

			public override bool Equals(object obj)
			{
				Rcvr rcvr = obj as Rcvr;

				// Comparing against a cast null calls the overloaded operator, which handles null
				// through ReferenceEquals before it reaches Equals.
				if ( rcvr != ( Rcvr ) null && rcvr.Uri == Uri && rcvr.Key == Key )
				{
					return true;
				}

				return false;
			}

			public static bool operator == ( Rcvr a, Rcvr b )
			{
				// If both are null, or both are same instance, return true.
				if (System.Object.ReferenceEquals(a, b))
				{
					return true;
				}

				// If one is null, but not both, return false.
				if ( ( ( object ) a == null ) || ( ( object ) b == null ) )
				{
					return false;
				}

				return a.Equals(b);
			}

			public static bool operator != ( Rcvr a, Rcvr b )
			{
				return !( a == b );
			}
		}
	}
}
