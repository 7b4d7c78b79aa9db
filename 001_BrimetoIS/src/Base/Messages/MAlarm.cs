/*
 * Defines the data for an alarm and the message that carries it. AlarmContent holds the alarm
 * condition, source module, subsystem, station, parent process, state, acknowledgement action,
 * extra data and timestamp. Four of its properties can be changed after construction, but only
 * while the condition's level is AlarmLevel.Unset. MAlarm wraps one AlarmContent, clones it when
 * the message is copied, and can append itself in binary-serialized form to a cache file for each
 * client under the application folder.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Diagnostics;

using Brimeto.IS.Base.Notifier;

namespace Brimeto.IS.Base.Messages
{
	/// <summary>
	/// <remarks>
	/// Object that encapsulates all data describing an alarm to send to AlarmManager server objects.
	/// </remarks>
	/// </summary>
	[Serializable()]
	public class AlarmContent: ICloneable
	{
		#region Members

		private IAlarmCondition  m_AlarmCondID;

		private string m_ModuleType;

		private string m_ModuleName;

		private string m_SubSytem;

		private Identity m_ParentProcess;

		private AlarmValue m_AlarmState;

		private AlarmAcknowledgementAction m_AckAction;

		private object m_AdditionalInfo;

		private DateTime m_TimeStamp;
		#endregion Members

		#region Properties

		public IAlarmCondition AlarmCondID
		{
			get
			{
				return m_AlarmCondID;
			}
		}

		public string ModuleType
		{
			get
			{
				return m_ModuleType;
			}
		}

		public string ModuleName
		{
			get
			{
				return m_ModuleName;
			}
		}

		public string SubSytem
		{
			get
			{
				return m_SubSytem;
			}
			// Writes are silently ignored unless AlarmCondID.Level is AlarmLevel.Unset.
			// AlarmState, AdditionalInfo and TimeStamp have the same guard. Because the guard
			// reads AlarmCondID, these setters need a non-null condition.
			set
			{
				//only allow values to be changed for unset alarms
				if(AlarmCondID.Level != AlarmLevel.Unset)
					return;
				m_SubSytem = value;
			}
		}

		public string StationID
		{
			get
			{
				return m_StationID;
			}
		}

		public Identity ParentProcess
		{
			get
			{
				return m_ParentProcess;
			}
		}

		public AlarmValue AlarmState
		{
			get
			{
				return m_AlarmState;
			}
			set
			{
				//only allow values to be changed for unset alarms
				if(AlarmCondID.Level != AlarmLevel.Unset)
					return;
				m_AlarmState = value;
			}
		}

		public AlarmAcknowledgementAction AcknowledgementAction
		{
			get
			{
				return m_AckAction;
			}
		}

		public object AdditionalInfo
		{
			get
			{
				return m_AdditionalInfo;
			}
			set
			{
				//only allow values to be changed for unset alarms
				if(AlarmCondID.Level != AlarmLevel.Unset)
					return;
				m_AdditionalInfo = value;
			}
		}

		public DateTime TimeStamp
		{
			get
			{
				return m_TimeStamp;
			}
			set
			{
				//only allow values to be changed for unset alarms
				if(AlarmCondID.Level != AlarmLevel.Unset)
					return;
				m_TimeStamp = value;
			}
		}
		#endregion Properties

		#region Constructors

		/// <summary>
		/// The empty-string initializer is always overwritten by both constructors, so StationID is
		/// whatever the caller passed, including null.
		/// </summary>
		private string m_StationID = string.Empty;

		public AlarmContent(IAlarmCondition alarmID, string moduleType, string moduleIdent, string subSystem, string stationID, Identity parentProcess, AlarmValue alarmState, AlarmAcknowledgementAction ackAction, object addInfo, DateTime timeStamp)
		{
			m_AlarmCondID = alarmID;
			m_ModuleType = moduleType;
			m_ModuleName = moduleIdent;
			m_SubSytem = subSystem;
			m_StationID = stationID;
			m_ParentProcess = parentProcess;
			m_AlarmState = alarmState;
			m_AckAction = ackAction;
			m_AdditionalInfo = addInfo;
			m_TimeStamp = timeStamp;
		}

		/// <summary>
		/// Copies field by field through the getters. Reference-typed members such as AlarmCondID
		/// and AdditionalInfo end up shared with the source rather than duplicated.
		/// </summary>
		public AlarmContent(AlarmContent alarmInfoSrc)
		{
			m_AlarmCondID = alarmInfoSrc.AlarmCondID;
			m_ModuleType = alarmInfoSrc.ModuleType;
			m_ModuleName = alarmInfoSrc.ModuleName;
			m_SubSytem = alarmInfoSrc.SubSytem;
			m_StationID = alarmInfoSrc.StationID;
			m_ParentProcess = alarmInfoSrc.ParentProcess;
			m_AlarmState = alarmInfoSrc.AlarmState;
			m_AckAction = alarmInfoSrc.AcknowledgementAction;
			m_AdditionalInfo = alarmInfoSrc.AdditionalInfo;
			m_TimeStamp = alarmInfoSrc.TimeStamp;
		}
		#endregion Constructors

		#region ICloneable Members

		public object Clone()
		{
			AlarmContent theClone = new AlarmContent(this);
			return theClone;
		}

		#endregion
	} // end of class
	/// <summary>
	/// Alarms encapsulate all data describing an alarm to send to AlarmManager server objects.
	/// </summary>
	[Serializable()]
	public class MAlarm : MBaseMessage, ICacheNotifyMessage
	{
		#region Members
		private AlarmContent m_MyContent;

		public AlarmContent MyContent
		{
			get
			{
				return m_MyContent;
			}
		}
		#endregion Members

		#region Constructor
		public MAlarm(AlarmContent content)
		{
			m_MyContent = content;
		}

		public MAlarm(MAlarm alarmSrc)
			:base(alarmSrc)
		{
			// The plain constructor keeps the caller's instance, but this copy clones the content,
			// so the two messages never share one AlarmContent object. A source whose content is
			// null throws here.
			m_MyContent = (AlarmContent)alarmSrc.MyContent.Clone();
		}
		#endregion Constructor

		#region ICloneable interface
		public override object Clone()
		{
			MAlarm theClone = new MAlarm(this);
			return theClone;
		}
	
		#endregion

	

		/// <summary>
		/// Appends this message, binary-serialized, to a file named after the client. Repeated
		/// calls therefore build up a sequence of serialized alarms in one file.
		/// </summary>
		public void WriteItem(String clientAuthority)
		{
			String basePath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + CacheDefinitions.FOLDER;
			if(!Directory.Exists(basePath))
			{
				Directory.CreateDirectory(basePath);
			}
			// The colon replacement runs before basePath is prepended, so only the client part
			// changes. For example, "host:8080" becomes "\host_8080" plus the extension, while a
			// drive colon in the base path stays.
			String fileName = "\\" + clientAuthority + CacheDefinitions.EXTENSION;
			//don't want any ':' characters either
			fileName = fileName.Replace(":", "_");
			fileName = basePath + fileName;
			FileStream fileWriteStream = null;
			try
			{
				// Append mode creates the file if it is missing and otherwise writes at its end.
				// Only FileNotFoundException is caught, so other I/O or serialization errors reach
				// the caller after the finally block closes the stream.
				fileWriteStream = new FileStream(fileName, FileMode.Append, FileAccess.Write);
				BinaryFormatter binFormatter = new BinaryFormatter();
				binFormatter.Serialize(fileWriteStream, this);
			}
			catch(FileNotFoundException fnfe)
			{
				Debug.WriteLine(fnfe.ToString());
			}
			finally
			{
				if(fileWriteStream != null)
				{
					fileWriteStream.Close();
				}
			}
		}
	}
}
