using System;
using Brimeto.IS.Base.Properties;

using Brimeto.Geodetic.Antenna;

namespace Brimeto.IS.Base.Messages
{
    /// <summary>
    /// System settings have been updated
    /// </summary>
    [Serializable]
    public class MTdeSettingsUpdate : MBaseMessage
    {
        /// <summary>
        /// Must be non-null if the message is to be cloned, because the copy constructor clones it
        /// without a check.
        /// </summary>
        private SystemProperties m_NewTdeSettings = null;
        /// <summary>
        /// Optional. It stays null in a copy when it is null in the source.
        /// </summary>
        private IPropertiesContainer m_NewProductProperties = null;

        /// <summary>
        /// The new TDE settings
        /// </summary>
        public SystemProperties NewTdeSettings
        {
            get { return m_NewTdeSettings; }
            set { m_NewTdeSettings = value; }
        }

        /// <summary>
        /// The new Trackside properties
        /// </summary>
        public IPropertiesContainer NewProductProperties
        {
            get { return m_NewProductProperties; }
            set { m_NewProductProperties = value; }
        }

        /// <summary>
        /// Initializes the message
        /// </summary>
        /// <param name="tdeSet">The new TDE settings</param>
        /// <param name="prodProps">The new Trackside properties</param>
        public MTdeSettingsUpdate(SystemProperties tdeSet,
            IPropertiesContainer prodProps)
        {
            m_NewTdeSettings = tdeSet;
            m_NewProductProperties = prodProps;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="source">The source from which the copy should be made.</param>
        public MTdeSettingsUpdate(MTdeSettingsUpdate source)
            : base(source)
        {
            // Only NewProductProperties is guarded against null. NewTdeSettings is always cloned.
            m_NewTdeSettings = (SystemProperties)source.NewTdeSettings.Clone();
            if (source.NewProductProperties != null)
                m_NewProductProperties = (IPropertiesContainer)source.NewProductProperties.Clone();
        }

        #region ICloneable Members

        /// <summary>
        /// Clones this object, all of its members, and all of its member objects.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public override object Clone()
        {
            MTdeSettingsUpdate res = new MTdeSettingsUpdate(this);
            return res;
        }
        #endregion
    }

    /// <summary>
    /// System properties have been updated
    /// </summary>
    [Serializable]
    public class MSystemPropertiesUpdate : MBaseMessage
    {
        private string m_SelectedReferenceFrame;
        private string m_DefaultTectonicPlate;
        /// <summary>
        /// Stored and copied by plain assignment, like the other fields.
        /// </summary>
        private ReferenceTimeCurrentEpoch m_SelectedReferenceTimeType;
        private string m_AgencyName;
        private string m_ObserverName;
        private string m_AntennaModel;
        private string m_AntennaModelName;
        private Int32 m_LeapSeconds;


        /// <summary>
        /// The selected Reference frame
        /// </summary>
        public string SelectedReferenceFrame
        {
            get { return m_SelectedReferenceFrame; }
        }

        /// <summary>
        /// The default tectonic plate
        /// </summary>
        public string DefaultTectonicPlate
        {
            get { return m_DefaultTectonicPlate; }
        }

        /// <summary>
        /// The selected Reference Time type
        /// </summary>
        public ReferenceTimeCurrentEpoch SelectedReferenceTimeType
        {
            get { return m_SelectedReferenceTimeType; }
        }

        /// <summary>
        /// The Agency name
        /// </summary>
        public string AgencyName
        {
            get { return m_AgencyName; }
        }

        /// <summary>
        /// The Observer name
        /// </summary>
        public string ObserverName
        {
            get { return m_ObserverName; }
        }

        /// <summary>
        /// The Antenna ref name
        /// </summary>
        public string AntennaModel
        {
            get { return m_AntennaModel; }
        }

        /// <summary>
        /// The Antenna name
        /// </summary>
        public string AntennaModelName
        {
            get { return m_AntennaModelName; }
        }

        /// <summary>
        /// The leap seconds
        /// </summary>
        public Int32 LeapSeconds
        {
            get { return m_LeapSeconds; }
        }

        /// <summary>
        /// Initializes the message
        /// </summary>
        /// <param name="refFrame">Selected reference frame</param>
        /// <param name="defaultPlate">Default tectonic plate</param>
        /// <param name="refTimeType">Selected reference time type</param>
        /// <param name="agency">Agency Name</param>
        /// <param name="observer">Observer Name</param>
        /// <param name="antModel">Antenna Reference Name</param>
        /// <param name="antModelName">Antenna Name</param>
        /// <param name="leapSecs">Leap seconds</param>
        public MSystemPropertiesUpdate(string refFrame, string defaultPlate,
            ReferenceTimeCurrentEpoch refTimeType,
            string agency, string observer, string antModel,
            string antModelName, int leapSecs)
        {
            m_SelectedReferenceFrame = refFrame;
            m_DefaultTectonicPlate = defaultPlate;
            m_SelectedReferenceTimeType = refTimeType;
            m_AgencyName = agency;
            m_ObserverName = observer;
            m_AntennaModel = antModel;
            m_AntennaModelName = antModelName;
            m_LeapSeconds = leapSecs;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="source">The source from which the copy should be made.</param>
        public MSystemPropertiesUpdate(MSystemPropertiesUpdate source)
            : base(source)
        {
            m_SelectedReferenceTimeType = source.m_SelectedReferenceTimeType;
            m_DefaultTectonicPlate = source.DefaultTectonicPlate;
            m_SelectedReferenceFrame = source.m_SelectedReferenceFrame;
            m_AgencyName = source.m_AgencyName;
            m_ObserverName = source.m_ObserverName;
            m_AntennaModel = source.m_AntennaModel;
            m_AntennaModelName = source.m_AntennaModelName;
            m_LeapSeconds = source.LeapSeconds;
        }

        #region ICloneable Members

        /// <summary>
        /// Clones this object, all of its members, and all of its member objects.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public override object Clone()
        {
            MSystemPropertiesUpdate res = new MSystemPropertiesUpdate(this);
            return res;
        }
        #endregion
    }
}
