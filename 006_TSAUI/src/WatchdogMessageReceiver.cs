/*
 * Dispatches messages from the watchdog service to handlers registered by message type and key.
 * The constructor publishes the instance for remoting under the given uri, and Dispose withdraws
 * it. Register and release calls edit a two-level dictionary under one lock, and Call looks up the
 * handler chain there before invoking it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using Brimeto.IS.Base.Watchdog;

namespace TSA.UI
{
	/// <summary>
	/// Handles the remoting calls sent by the watchdog service.
	/// </summary>
	public class WatchdogMessageReceiver : Brimeto.IS.Base.Watchdog.RemoteMessageReceiver, IDisposable
	{
		/// <summary>
		/// Each message type maps to keys, and each key maps to one multicast delegate holding
		/// every handler registered for that pair.
		/// </summary>
		private Dictionary<MessageType, Dictionary<string, Delegate>> m_MonitoredObjectCallbacks = new Dictionary<MessageType, Dictionary<string, Delegate>>();

		public WatchdogMessageReceiver(string uri)
		{
			RemotingServices.Marshal(this, uri);
		}

		public void RegisterDelegate(MessageType msgType, string key, Delegate d)
		{
			lock (m_MonitoredObjectCallbacks)
			{
				Dictionary<string, Delegate> dicDelegate;
				m_MonitoredObjectCallbacks.TryGetValue(msgType, out dicDelegate);
				if (dicDelegate == null)
				{
					dicDelegate = new Dictionary<string, Delegate>();
					m_MonitoredObjectCallbacks.Add(msgType, dicDelegate);
				}

				if (dicDelegate.ContainsKey(key))
				{
					// A second registration for the same key is combined into the existing chain,
					// so a duplicate delegate is called twice.
					dicDelegate[key] = Delegate.Combine(dicDelegate[key], d);
				}
				else
				{
					dicDelegate.Add(key, d);
				}
			}
		}

		public void ReleaseDelegate(MessageType msgType, string key, Delegate d)
		{
			lock (m_MonitoredObjectCallbacks)
			{
				Dictionary<string, Delegate> dicDelegate;
				m_MonitoredObjectCallbacks.TryGetValue(msgType, out dicDelegate);

				if (dicDelegate != null)
				{
					if (dicDelegate.ContainsKey(key))
					{
						Delegate del = dicDelegate[key];
						del = Delegate.Remove(del, d);
						// Delegate.Remove returns null once the last handler is gone, so the key
						// is dropped rather than stored as null.
						if (del == null)
						{
							dicDelegate.Remove(key);
						}
						else
						{
							dicDelegate[key] = del;
						}
					}
				}
			}
		}

		public override void Call(object sender, EventArgs e, MessageType msgType, string key)
		{
			// The chain is copied out under the lock, so handlers run without holding it.
			Delegate del = null;
			lock (m_MonitoredObjectCallbacks)
			{
				Dictionary<string, Delegate> dicDelegate;
				m_MonitoredObjectCallbacks.TryGetValue(msgType, out dicDelegate);
				if (dicDelegate != null)
					dicDelegate.TryGetValue(key, out del);
			}

			if (del != null)
			{
				// Each handler is invoked through reflection with (sender, e), outside the lock; a
				// throwing handler stops the ones after it.
				foreach (Delegate d in del.GetInvocationList())
				{
					MethodInfo mi = d.Method;
					Object target = d.Target;
					mi.Invoke(target, new object[] { sender, e });
				}
			}
		}

		public void Dispose()
		{
			// Ends the remoting publication made in the constructor.
			RemotingServices.Disconnect(this);
		}
	}
}
