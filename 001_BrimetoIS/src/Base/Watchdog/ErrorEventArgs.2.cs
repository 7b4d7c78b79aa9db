/*
 * Holds the details of a watchdog error for an event: an id, the WatchdogAction involved, an
 * optional entity and the exception. The constructor captures all four values and read-only
 * properties expose them.
 */
using System;

namespace Brimeto.IS.Base.Watchdog
{
	public class ErrorEventArgs : EventArgs
	{
		/// <summary>
		/// These defaults are always overwritten, because the only constructor assigns every field.
		/// </summary>
		private string m_Id = "";
		private WatchdogAction m_Action = WatchdogAction.Undefined;
		private object m_Entity = null;
		private Exception m_Exception = null;

		public string Id { get { return m_Id; } }
		public WatchdogAction Action { get { return m_Action; } }
		public object Entity { get { return m_Entity; } }
		public Exception Exception { get { return m_Exception; } }

		public ErrorEventArgs(string id, WatchdogAction action, object entity, Exception ex)
		{
			m_Id = id;
			m_Action = action;
			m_Entity = entity;
			m_Exception = ex;
		}
	}
}
