using System;
using System.Collections.Generic;
using System.Reflection;

using Brimeto.IS.Logging;
using Brimeto.IS.GlobalStringTables;
using Brimeto.IS.Base.Properties;
using Brimeto.IS.Base.Notifier;
using Brimeto.IS.Base.Messages;
using Brimeto.IS.Base.StationInfo;

namespace Brimeto.IS.Base
{
	[Serializable]
	public class SystemProperties : PropertiesBase, ISynchronize
	{
		/// <summary>
		/// The type name passed to the base class to tell these settings apart.
		/// </summary>
		public const string TYPE = "TDE Settings";

		#region section data for synchronization issues

		public const string KEY_TDE_WIDE_SETTINGS = "TDEWideSettings";

		[Property2Database(DALDataTypes.StringMax50, NotNull=true, Index=false)]
		private string m_SelectedReferenceFrame = String.Empty;

		[Property2Database(DALDataTypes.StringMax50, NotNull=true, Index=false)]
		private string m_DefaultTectonicPlate = String.Empty;

		private ReferenceTimeCurrentEpoch m_SelectedReferenceTimeType;

		[Property2Database(DALDataTypes.StringMax255, NotNull = true, Index = false)]
		private string m_SelectedReferenceTimeTypeName = AssemblyContext.GetResourceString(
			Groups.Group_Framework,
			"ReferenceTimeTypeConverter_" + ReferenceTimeCurrentEpoch.CurrentYear.ToString()
			);

		private string m_SelectedAntennaModel = String.Empty;

		[Property2Database(DALDataTypes.StringMax50, NotNull=true, Index=false)]
		private string m_SelectedAntennaModelName = String.Empty;

		[Property2Database(DALDataTypes.StringMax255, NotNull=true, Index=false)]
		private string m_Agency = "Sample Survey Agency";

		[Property2Database(DALDataTypes.StringMax255, NotNull=true, Index=false)]
		private string m_Observer = "Sample Survey Agency";

		private DateTime m_LastModificationTime = new DateTime(2000, 1, 1);

		[Property2Database(DALDataTypes.Int32, NotNull = true, Index = false)]
		private int m_LeapSeconds = 14;

		public int LeapSeconds
		{
			get { return m_LeapSeconds; }
			set 
			{
				if (m_LeapSeconds != value)
				{
					m_LeapSeconds = value;
					/// now setting the value of the static property also
					m_StaticLeapSecondsForExternalAccess = m_LeapSeconds;
					SetModified();
				}
			}
		}

		/// <summary>
		/// Shared by all instances, so the value set on any one of them becomes the value seen
		/// everywhere.
		/// </summary>
		private static int m_StaticLeapSecondsForExternalAccess = 14;

		public static int StaticLeapSecondsForExternalAccess
		{
			get { return m_StaticLeapSecondsForExternalAccess; }
		}

		public string SelectedReferenceFrame
		{
			get { return m_SelectedReferenceFrame; }
			set 
			{
				if (m_SelectedReferenceFrame != value)
				{
					m_SelectedReferenceFrame = value;
					SetModified();
				}
			}
		}

		public string DefaultTectonicPlate
		{
			get { return m_DefaultTectonicPlate; }
			set 
			{
				if (m_DefaultTectonicPlate != value)
				{
					m_DefaultTectonicPlate = value;
					SetModified();
				}
			}
		}
		
		public ReferenceTimeCurrentEpoch SelectedReferenceTimeType
		{
			get { return m_SelectedReferenceTimeType; }
			set 
			{ 
				if (m_SelectedReferenceTimeType != value)
				{
					m_SelectedReferenceTimeType = value;
					m_SelectedReferenceTimeTypeName = AssemblyContext.GetResourceString(
						Groups.Group_Framework,
						"ReferenceTimeTypeConverter_" + value.ToString()
						);
					SetModified();
				}
			}
		}

		public string SelectedAntennaModel
		{
			get { return m_SelectedAntennaModel; }
			set 
			{
				if (m_SelectedAntennaModel != value)
				{
					m_SelectedAntennaModel = value;
					SetModified();
				}
			}
		}

		// this property provides really the SelectedAntennaModelDescription
		public string SelectedAntennaModelName
		{
			get { return m_SelectedAntennaModelName; }
			// Deliberately leaves the modified state alone, so changing only this name is never
			// written on its own accord.
			set { m_SelectedAntennaModelName = value; } // implies no 'SetModified'
		}

		public StationDataList StationTable
		{
			get { return m_StationTable; }
			set 
			{
				if (m_StationTable != value)
				{
					m_StationTable = value;
					SetModified();
				}
			}
		}

		public DateTime LastModificationTime
		{
			get { return m_LastModificationTime; }
		}

		public string Observer
		{
			get { return m_Observer; }
			set 
			{
				if (m_Observer != value)
				{
					m_Observer = value;
					SetModified();
				}
			}
		}
		
		public string Agency
		{
			get { return m_Agency; }
			set 
			{
				if (m_Agency != value)
				{
					m_Agency = value;
					SetModified();
				}
			}
		}

		private StationDataList m_StationTable;
		#endregion section data for synchronization issues

		#region constructors
		/// <summary>
		/// The base constructor.
		/// </summary>
		/// <param name="stationTable">
		/// The StationDataList (containing the list of stations used as fundamental stations).
		/// </param>
		public SystemProperties(string refFrame, ReferenceTimeCurrentEpoch refTimeType,
			StationDataList stationTable) : base(TYPE)
		{
            m_SelectedReferenceFrame = refFrame;
			m_DefaultTectonicPlate = String.Empty;
			m_SelectedReferenceTimeType = refTimeType;
			m_SelectedReferenceTimeTypeName = AssemblyContext.GetResourceString(
				Groups.Group_Framework,
				"ReferenceTimeTypeConverter_" + m_SelectedReferenceTimeType.ToString()
				);
			m_StationTable = stationTable;
			m_SelectedAntennaModel = String.Empty;
			m_SelectedAntennaModelName = String.Empty;

			// set the standard values for the extreme environment
			if (AssemblyContext.GetProtectionProduct() == htpProtectionLevel.Extreme)
			{
				//only use the static, because the property sets all local variables
				m_StaticLeapSecondsForExternalAccess = 0; 
				m_LeapSeconds = 0;
			}
		}

		public SystemProperties(SystemProperties lProp) :
			base(lProp)
		{
			CopyFrom(lProp);
		}
		#endregion constructors

		public override object Clone()
		{
			return new SystemProperties(this);
		}

		/// <summary>
		/// Writes the settings into the (public) database under the key KEY_TDE_WIDE_SETTINGS.
		/// Make sure that this section exists in the database with the right Master ID.
		/// This is exclusively used for TDE's because only TDE's will write to the database.
		/// </summary>
		public void Write(DateTime modifiedTime)
		{
			IPropertyKey s1Key = PropertyAdmin.OpenTDE(KEY_TDE_WIDE_SETTINGS);
			// The time is taken before writing so the stored ticks and this object agree;
			// Synchronize compares these times.
			m_LastModificationTime = modifiedTime;
			s1Key.Write("ReferenceFrame", m_SelectedReferenceFrame);
			s1Key.Write("DefaultTectonicPlate", m_DefaultTectonicPlate);
			s1Key.Write("ReferenceTimeType", m_SelectedReferenceTimeType.ToString());
			s1Key.Write("AntennaModelName", m_SelectedAntennaModelName);
			s1Key.Write("Agency", m_Agency);
			s1Key.Write("Observer", m_Observer);
			// if not available the station list is not written
			IPropertyKey listKey = s1Key.Open("Station List");
			if (listKey != null)
			{
				// keys with active entries are kept alive
				m_StationTable.Write(listKey);
				listKey.Close();
			}
			s1Key.Write("LastModificationTime", m_LastModificationTime.Ticks);
			/// writing the leap seconds also
			s1Key.Write("LeapSeconds", m_LeapSeconds);
			base.Write(s1Key);
			s1Key.Close();
		}

		/// <summary>
		/// Reads the settings from the (public) database under the key KEY_TDE_WIDE_SETTINGS.
		/// Make sure that this section exists in the database with the right Master ID.
		/// This is exclusively used for TDE's because only TDE's will write to the database.
		/// </summary>
		public void Read()
		{
			IPropertyKey s1Key = PropertyAdmin.OpenTDE(KEY_TDE_WIDE_SETTINGS);
			if (s1Key == null)
			{
				return;
			}

			/// delete a left over entry to trigger loading a full antenna model -
			/// the left over entry would only contain one antenna height which is too little information
			s1Key.DeleteValue("AntennaModel");

			m_SelectedReferenceFrame = 
				(string) s1Key.Read("ReferenceFrame", m_SelectedReferenceFrame);
			m_DefaultTectonicPlate = 
				(string) s1Key.Read("DefaultTectonicPlate", m_DefaultTectonicPlate);
			// Defaults to the current-year name, so a missing value keeps CurrentYear; an unknown
			// stored string matches no case and leaves the previous type unchanged.
			string readString = ReferenceTimeCurrentEpoch.CurrentYear.ToString();
			readString = (string) s1Key.Read("ReferenceTimeType", readString);
			switch (readString)
			{
				case "CurrentDay":
					m_SelectedReferenceTimeType = ReferenceTimeCurrentEpoch.CurrentDay;
					break;

				case "CurrentMonth":
					m_SelectedReferenceTimeType = ReferenceTimeCurrentEpoch.CurrentMonth;
					break;

				case "CurrentYear":
					m_SelectedReferenceTimeType = ReferenceTimeCurrentEpoch.CurrentYear;
					break;
			}
			// The display name is derived again after reading so it always matches the type
			// actually in use, even when the stored string was unknown.
			m_SelectedReferenceTimeTypeName = AssemblyContext.GetResourceString(
				Groups.Group_Framework,
				"ReferenceTimeTypeConverter_" + m_SelectedReferenceTimeType.ToString()
				);
			m_SelectedAntennaModelName = 
				(string) s1Key.Read("AntennaModelName", m_SelectedAntennaModelName);
			m_Agency = 
				(string) s1Key.Read("Agency", m_Agency);
			m_Observer = 
				(string) s1Key.Read("Observer", m_Observer);
			IPropertyKey listKey = s1Key.Open("Station List");
			if (listKey != null)
			{
				m_StationTable.Read(listKey);
				// keys with active entries are kept alive
				listKey.Close();
			}
			// Set this master property in the StationDataList so the antenna height can be
			// normalized according to the Reference Time Type !
			m_StationTable.ReferenceTimeType = m_SelectedReferenceTimeType;
			// The time is stored as ticks and parsed back as a long; e.g. the default 2000-01-01
			// is 630822816000000000 ticks. An unparsable stored value throws here.
			m_LastModificationTime =
				new DateTime(long.Parse(
					(string) s1Key.Read("LastModificationTime",
						m_LastModificationTime.Ticks.ToString()))
				);
			/// read the leap seconds also
			m_LeapSeconds = (int) s1Key.Read("LeapSeconds", m_LeapSeconds);
			m_StaticLeapSecondsForExternalAccess = m_LeapSeconds;
			base.Read(s1Key);
			s1Key.Close();
		}

		public override void CopyFrom(IProperties source)
		{
			base.CopyFrom(source);

			SystemProperties sysSource = source as SystemProperties;
			if (sysSource != null)
			{
				m_SelectedReferenceFrame = sysSource.SelectedReferenceFrame;
				m_DefaultTectonicPlate = sysSource.DefaultTectonicPlate;
				m_SelectedReferenceTimeType = sysSource.SelectedReferenceTimeType;
				m_SelectedReferenceTimeTypeName = AssemblyContext.GetResourceString(
					Groups.Group_Framework,
					"ReferenceTimeTypeConverter_" + m_SelectedReferenceTimeType.ToString()
					);
				// A copy made through the copy constructor has no list yet, so one is created
				// before copying entries into it.
				if (m_StationTable == null) { m_StationTable = new StationDataList(); }
				m_StationTable.CopyFrom(sysSource.StationTable);
				m_SelectedAntennaModel = sysSource.SelectedAntennaModel;
				m_SelectedAntennaModelName = sysSource.SelectedAntennaModelName;
				m_Agency = sysSource.Agency;
				m_Observer = sysSource.Observer;
				m_LastModificationTime = sysSource.LastModificationTime;
				m_LeapSeconds = sysSource.LeapSeconds;
				m_StaticLeapSecondsForExternalAccess = m_LeapSeconds;
			}
		}

		// these methods now only invoke the changes on the object
		// if the current object is the 'TDEWideSettings', it is immediately written via SetModified
		// it the current object is a 'WizardSettings', the data is only cached and written when wizard ends
		public bool ChangeSelectedReferenceFrame(object frame)
		{
			if (frame is string)
			{
				this.SelectedReferenceFrame = (string) frame;
				return true;
			}
			return false;
		}

		public bool ChangeDefaultTectonicPlate(object plate)
		{
			if (plate is string)
			{
				this.DefaultTectonicPlate = (string) plate;
				return true;
			}
			return false;
		}
		public bool ChangeSelectedReferenceTimeType(object refTimeType)
		{
			// Accepts the enum value or its underlying number; a number outside the defined
			// members is rejected. A null argument would make IsDefined throw.
			if (!Enum.IsDefined(typeof(ReferenceTimeCurrentEpoch), refTimeType)) return false;
			this.SelectedReferenceTimeType = (ReferenceTimeCurrentEpoch) refTimeType;
			return true;
		}

		public bool ChangeObserver(object newObserver)
		{
			// A non-string argument throws an invalid cast here rather than returning false; null
			// is accepted.
			this.Observer = (string) newObserver; // concerns TDEWideSettings only
			return true;
		}

		public bool ChangeAgency(object newAgency)
		{
			this.Agency = (string) newAgency; // concerns TDEWideSettings only
			return true;
		}

		public bool ChangeLeapSeconds(object leapSecs, out string errorStrTableKey, out string propertyStrTableKey, out string[] values)
		{
			bool changed = false;
			errorStrTableKey = null;
			propertyStrTableKey = null;
			// Outputs are set first so every return path leaves them defined, empty on success.
			values = new string[] { };
			// A value that is not boxed as an int returns false with no error keys set.
			if (leapSecs is int)
			{
				// Valid range is 0 to 20 inclusive; e.g. 21 or -1 is refused and the error keys
				// plus the bounds "0" and "20" are returned for the message text.
				if (((int) leapSecs<0)||((int) leapSecs > 20))
				{
					errorStrTableKey = "ValidationFailed_NotWithinRange";
					propertyStrTableKey = "LeapSeconds_Display";
					values = new string[] { "LeapSeconds_Display", "0", "20" };
					changed = false;
				}
				else
				{
					this.LeapSeconds = (int) leapSecs;
					changed = true;
				}
			}
			return changed;
		}

		#region ISynchronize Members
		/// <summary>
		/// Resets state as if the object has been exposed to remote information.
		/// Informs remote objects if necessary.
		/// </summary>
		/// <param name="settingToSynch">The object that should be synchronized.
		/// </param>
		/// <param name="notify">The notify server that should notify the remote object.</param>
		/// <param name="key">The key to store additional information.</param>
		public void Synchronize(ISynchronize settingToSynch, INotifyServer notify, IPropertyKey key)
		{
			// Throws if the passed object is not a SystemProperties.
			SystemProperties syncSetting = (SystemProperties) settingToSynch;
			// Only a strictly newer modification time is taken over; an equal or older one leaves
			// this object and all remote parts untouched, so the incoming copy must carry a later
			// time to spread at all.
			if (syncSetting.m_LastModificationTime > m_LastModificationTime)
			{
				if (HaveGlobalSettingsChanged(syncSetting))
				{
					MSystemPropertiesUpdate message = new MSystemPropertiesUpdate(
						syncSetting.SelectedReferenceFrame,
						syncSetting.DefaultTectonicPlate,
						syncSetting.SelectedReferenceTimeType,
						syncSetting.Agency,
						syncSetting.Observer,
						syncSetting.SelectedAntennaModel,
						syncSetting.SelectedAntennaModelName,
						// sending the leap seconds with the message
						syncSetting.LeapSeconds
						);
					((IRemoteNotifyServer) notify).PostMessage(message);
				}

				// Computed before the list comparison because both branches use it: the full list
				// update sends it along, the per-item path posts one message per entry.
				Dictionary<int, int> changedKeyValues =
					m_StationTable.FindModifiedStations(syncSetting.m_StationTable);

				// Added or removed stations replace the whole list remotely; otherwise each
				// modified station is sent alone, keyed by the pair's key with its value passed
				// along.
				if (m_StationTable.HasListChanged(syncSetting.StationTable)) {
					// has added/removed StationData
					((IRemoteNotifyServer) notify).PostMessage(
						new MStationListUpdate(
							(StationDataList) syncSetting.m_StationTable.Clone(),
							changedKeyValues));
				} else {
					// no added/removed data
					foreach (KeyValuePair<int, int> pair in changedKeyValues) {
						((IRemoteNotifyServer) notify).PostMessage(
							new MStationDataUpdate( // update single item
								(StationData) syncSetting.m_StationTable[pair.Key].Clone(),
								pair.Value));
					}
				}
		
				// Copying comes last because the comparisons above need the old local values;
				// copied earlier, no change would be detected and no message posted.
				CopyFrom(syncSetting);
			}
		}

		public void EvaluateSynchronizeResult(ISynchronize synchResult, INotifyServer notify, IPropertyKey key)
		{
			Synchronize(synchResult, notify, key);
		}

		public void SetAsDecisivePart(IController decisivePart)
		{
			if (decisivePart.MyIdentity.IsContainer()) {
				// MinValue makes every incoming setting count as newer in Synchronize, so a
				// container part always adopts the remote state on the next synchronization.
				m_LastModificationTime = DateTime.MinValue;
			}
		}

		public void ResetDecisivePart()
		{ }
		#endregion ISynchronize Members

		/// <summary>
		/// SelectedAntennaModel takes part in the comparison although Read and Write never persist
		/// it, so it only differs between objects in memory.
		/// </summary>
		public bool HaveGlobalSettingsChanged(SystemProperties tdeSet)
		{
			if ((tdeSet.SelectedReferenceFrame != m_SelectedReferenceFrame) ||
				(tdeSet.DefaultTectonicPlate != m_DefaultTectonicPlate) ||
				(tdeSet.m_SelectedReferenceTimeType != m_SelectedReferenceTimeType) ||
				(tdeSet.SelectedAntennaModel != m_SelectedAntennaModel) ||
				(tdeSet.SelectedAntennaModelName != m_SelectedAntennaModelName) ||
				(tdeSet.Agency != m_Agency) ||
				(tdeSet.Observer != m_Observer) ||
				(tdeSet.LeapSeconds != m_LeapSeconds)
				)
			{
                return true;
			}
			return false;
		}
	}
}
