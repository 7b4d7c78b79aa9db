using System;
using System.Runtime.Serialization;

namespace Brimeto.IS.Logging
{
	/// <summary>
	/// Placeholder for an interval without measurements, made by the reductions (see RedMMM). It is
	/// never stored, so it has no table and no key.
	/// </summary>
	[Serializable]
	public class NullEventLogItem : EventLogItem
	{
		private DateTime m_MinTime;
		private DateTime m_MaxTime;

		/// <summary>
		/// A placeholder at a single point of time.
		/// </summary>
		public NullEventLogItem(DateTime eventTime)
			: this(eventTime, eventTime, eventTime)
		{
		}

		/// <summary>
		/// A placeholder at the mean time of the interval it spans.
		/// </summary>
		public NullEventLogItem(DateTime eventTime, DateTime minTime, DateTime maxTime)
			: base(eventTime)
		{
			m_MinTime = minTime;
			m_MaxTime = maxTime;
		}

		/// <summary>
		/// Deserialization (De-Marshalling)
		/// </summary>
		public NullEventLogItem(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			SetObjectData(info, context);
			m_MinTime = info.GetDateTime("min");
			m_MaxTime = info.GetDateTime("max");
		}

		/// <summary>
		/// Serialization
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("min", m_MinTime);
			info.AddValue("max", m_MaxTime);
		}

		public override DateTime MinTime { get { return m_MinTime; } }
		public override DateTime MaxTime { get { return m_MaxTime; } }

		public override string TableName { get { return string.Empty; } }
		public override int DeletePercentage { get { return 0; } }
		public override int DefaultLifetime { get { return 0; } }
		public override string ShortDescription { get { return string.Empty; } }
		public override string LongDescription { get { return string.Empty; } }
		public override PrimaryKey PrimaryKey { get { return null; } }
	}
}
