using System;
using System.Net.Sockets;
using System.Runtime.Remoting;
using Brimeto.IS.Base;

namespace Brimeto.IS.Logging
{
	/// <summary>
	/// The process's spooler of log items to the logging database. Items to add, change or delete are
	/// queued as <see cref="QueueEntry2"/> and a <see cref="ThroughputQueue{T}"/> sends them in batches to
	/// IDAL.AddOrChangeOrDelete of the database service that <see cref="DALActivator"/> finds. While the
	/// service cannot be reached the entries stay queued and are sent again.
	/// </summary>
	public class LogSpooler2 : QInfoProvider
	{
		#region Construction

		private static LogSpooler2 m_Instance;
		private static object m_InstanceLock = new object();

		private ThroughputQueue<QueueEntry2> m_Queue;

		/// <summary>
		/// Returns the spooler of this process, or null when no database service is found (neither set
		/// nor configured by DBServerURI in the config files).
		/// </summary>
		public static LogSpooler2 GetInstance()
		{
			IDAL dal = DALActivator.GetInstance();
			if (dal == null)
			{
				dal = DALActivator.SearchConfigFilesGetInstance();
			}
			if (dal == null)
			{
				return null;
			}
			lock (m_InstanceLock)
			{
				if (m_Instance == null)
				{
					m_Instance = new LogSpooler2();
				}
				return m_Instance;
			}
		}

		private LogSpooler2()
		{
			m_Queue = new ThroughputQueue<QueueEntry2>(1, typeof(QueueEntry2).Name, false, 1000, 500,
				this, true, true, -1);
			m_Queue.Trigger = new ThroughputQueue<QueueEntry2>.ThroughputQueueEventHandler(SendToDAL);
		}

		#endregion

		#region Spooling

		/// <summary>
		/// Queues the item to be added to its table.
		/// </summary>
		public void Add(ILogItem item)
		{
			m_Queue.Enqueue(new QueueEntry2(item));
		}

		/// <summary>
		/// Queues the item to be changed in its table.
		/// </summary>
		public void Change(ILogItem item)
		{
			m_Queue.Enqueue(new QueueEntry2(item, true));
		}

		/// <summary>
		/// Queues the deletion of all rows of the table that match the condition.
		/// </summary>
		/// <param name="tableName">The table to delete rows from.</param>
		/// <param name="condition">The rows to delete.</param>
		/// <param name="itemType">The log item type stored in the table.</param>
		public void Delete(string tableName, FilterExpr condition, Type itemType)
		{
			m_Queue.Enqueue(new QueueEntry2(tableName, condition, (ILogItem)Activator.CreateInstance(itemType)));
		}

		/// <summary>
		/// Whether the database service answers.
		/// </summary>
		public bool Connected
		{
			get { return DALActivator.Connected; }
		}

		/// <summary>
		/// Sends a batch to the database service. A batch that does not reach it stays queued.
		/// </summary>
		private bool SendToDAL(QueueEntry2[] items, out int pauseTimeMillis, int approxSizeInBytes,
			out int numTransferred, string typeName, out System.Nullable<DALError> error)
		{
			pauseTimeMillis = -1;
			numTransferred = 0;
			error = null;
			IDAL dal = DALActivator.GetInstance();
			if (dal == null)
			{
				return false;
			}
			try
			{
				dal.AddOrChangeOrDelete(items);
			}
			catch (Exception ex)
			{
				if (!(ex is SocketException || ex is RemotingException || ex is DalShutdownException))
				{
					throw;
				}
				error = new DALError(DateTime.UtcNow, ex.Message, Severity.Warning);
				return false;
			}
			numTransferred = items.Length;
			return true;
		}

		#endregion

		#region QInfoProvider

		public string QueueInformation
		{
			get { return m_Queue.TypeName + ": " + m_Queue.Length + " queued"; }
		}

		public string ProcessIdentifier
		{
			get { return AppDomain.CurrentDomain.FriendlyName; }
		}

		#endregion
	}
}
