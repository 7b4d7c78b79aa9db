namespace Brimeto.IS.Base.Messages
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    using Brimeto.IS.Base.Properties;

    /// <summary>
    /// Container for antenna and receiver information.
    /// </summary>
    [Serializable]
    public class AntennaAndReceiverDescriptor : ICloneable
    {
        /// <summary>
        /// Type name of instances of this class.
        /// </summary>
        public const string TYPENAME = "AntRecDescrInfo";

        /// <summary>
        /// Station id taken from the antenna management file.
        /// </summary>
        private ushort m_StationId;

        /// <summary>
        /// Antenna descriptor taken from the antenna management file.
        /// </summary>
        private string m_AntennaDescriptor;

        /// <summary>
        /// Antenna set up id taken from a receiver.
        /// </summary>
        private byte m_AntennaSetupId;

        /// <summary>
        /// Antenna serial number taken from a receiver.
        /// </summary>
        private string m_AntennaSerialNumber;

        /// <summary>
        /// Receiver model type taken from a receiver.
        /// </summary>
        private string m_ReceiverTypeDescriptor;

        /// <summary>
        /// Receiver firmware version taken from a receiver.
        /// </summary>
        private string m_ReceiverFirmwareVersion;

        /// <summary>
        /// Receiver serial number taken from a receiver.
        /// </summary>
        private string m_ReceiverSerialNumber;

        /// <summary>
        /// Gets or sets the station id.
        /// </summary>
        public ushort StationId
        {
            get
            {
                return m_StationId;
            }
            
            set
            {
                m_StationId = value;
            }
        }

        /// <summary>
        /// Gets or sets the antenna descriptor.
        /// </summary>
        public string AntennaDescriptor
        {
            get
            {
                return m_AntennaDescriptor;
            }
            
            set
            {
                m_AntennaDescriptor = value;
            }
        }

        /// <summary>
        /// Gets or sets the antenna set up id.
        /// </summary>
        public byte AntennaSetupId
        {
            get
            {
                return m_AntennaSetupId;
            }
            
            set
            {
                m_AntennaSetupId = value;
            }
        }

        /// <summary>
        /// Gets or sets the antenna serial number.
        /// </summary>
        public string AntennaSerialNumber
        {
            get
            {
                return m_AntennaSerialNumber;
            }

            set
            {
                m_AntennaSerialNumber = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the antenna serial number is available.
        /// </summary>
        public bool AntennaSerialNumberAvailable
        {
            // Only null means unavailable here. An empty string counts as available and is written
            // out by Write; the same rule holds for the other Available properties.
            get { return !(m_AntennaSerialNumber == null); }
        }

        /// <summary>
        /// Gets or sets the receiver type descriptor.
        /// </summary>
        public string ReceiverTypeDescriptor
        {
            get
            {
                return m_ReceiverTypeDescriptor;
            }

            set
            {
                m_ReceiverTypeDescriptor = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the receiver type descriptor is available.
        /// </summary>
        public bool ReceiverTypeDescriptorAvailable
        {
            get { return !(m_ReceiverTypeDescriptor == null); }
        }

        /// <summary>
        /// Gets or sets the receiver firmware version.
        /// </summary>
        public string ReceiverFirmwareVersion
        {
            get
            {
                return m_ReceiverFirmwareVersion;
            }

            set
            {
                m_ReceiverFirmwareVersion = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the receiver firmware version is available.
        /// </summary>
        public bool ReceiverFirmwareVersionAvailable
        {
            get { return !(m_ReceiverFirmwareVersion == null); }
        }

        /// <summary>
        /// Gets or sets the receiver serial number.
        /// </summary>
        public string ReceiverSerialNumber
        {
            get
            {
                return m_ReceiverSerialNumber;
            }

            set
            {
                m_ReceiverSerialNumber = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the receiver serial number is available.
        /// </summary>
        public bool ReceiverSerialNumberAvailable
        {
            get { return !(m_ReceiverSerialNumber == null); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AntennaAndReceiverDescriptor"/> class.
        /// </summary>
        /// <param name="stationId">Station id.</param>
        /// <param name="antennaDescriptor">Antenna descriptor.</param>
        /// <param name="antennaSetupId">Antenna setup id.</param>
        /// <param name="antennaSerialNumber">Antenna serial number.</param>
        /// <param name="receiverTypeDescriptor">Receiver model type.</param>
        /// <param name="receiverFirmwareVersion">Receiver firmware version.</param>
        /// <param name="receiverSerialNumber">Receiver serial number.</param>
        public AntennaAndReceiverDescriptor(ushort stationId, string antennaDescriptor, byte antennaSetupId, string antennaSerialNumber, string receiverTypeDescriptor, string receiverFirmwareVersion, string receiverSerialNumber)
        {
            // All strings are kept as given, null included. Null marks an optional field as
            // unavailable, and the antenna descriptor is not checked either.
            m_StationId = stationId;
            m_AntennaDescriptor = antennaDescriptor;
            m_AntennaSetupId = antennaSetupId;
            m_AntennaSerialNumber = antennaSerialNumber;
            m_ReceiverTypeDescriptor = receiverTypeDescriptor;
            m_ReceiverFirmwareVersion = receiverFirmwareVersion;
            m_ReceiverSerialNumber = receiverSerialNumber;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AntennaAndReceiverDescriptor"/> class.
        /// </summary>
        /// <param name="stationId">Station id.</param>
        /// <param name="antennaDescriptor">Antenna descriptor.</param>
        /// <param name="antennaSetupId">Antenna setup id.</param>
        /// <param name="antennaSerialNumber">Antenna serial number.</param>
        public AntennaAndReceiverDescriptor(ushort stationId, string antennaDescriptor, byte antennaSetupId, string antennaSerialNumber)
            : this(stationId, antennaDescriptor, antennaSetupId, antennaSerialNumber, null, null, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AntennaAndReceiverDescriptor"/> class.
        /// </summary>
        /// <param name="stationId">Station id.</param>
        /// <param name="antennaDescriptor">Antenna descriptor.</param>
        /// <param name="antennaSetupId">Antenna setup id.</param>
        public AntennaAndReceiverDescriptor(ushort stationId, string antennaDescriptor, byte antennaSetupId)
            : this(stationId, antennaDescriptor, antennaSetupId, null, null, null, null)
        {
        }

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns></returns>
        public static bool operator ==(AntennaAndReceiverDescriptor x, AntennaAndReceiverDescriptor y)
        {
            // The casts to object compare references, so these null checks do not re-enter this
            // operator and recurse. Two nulls are equal, and one null against an instance is not.
            if ((object)x == null && (object)y == null)
            {
                return true;
            }
            
            if (((object)x == null) || ((object)y == null))
            {
                return false;
            }
            
            // String inequality compares contents ordinally and treats two nulls as equal, so an
            // unavailable field matches only another unavailable one. Null and an empty string are
            // unequal.
            if (x.m_AntennaDescriptor != y.m_AntennaDescriptor)
            {
                return false;
            }
            
            if (x.m_AntennaSerialNumber != y.m_AntennaSerialNumber)
            {
                return false;
            }
            
            if (x.m_AntennaSetupId != y.m_AntennaSetupId)
            {
                return false;
            }
            
            if (x.m_ReceiverFirmwareVersion != y.m_ReceiverFirmwareVersion)
            {
                return false;
            }
            
            if (x.m_ReceiverSerialNumber != y.m_ReceiverSerialNumber)
            {
                return false;
            }

            if (x.m_ReceiverTypeDescriptor != y.m_ReceiverTypeDescriptor)
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns></returns>
        public static bool operator !=(AntennaAndReceiverDescriptor x, AntennaAndReceiverDescriptor y)
        {
            // This defers to ==, so the two operators always agree, null operands included.
            return !(x == y);
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
        /// <returns>True when equal, otherwise false.</returns>
        public override bool Equals(object obj)
        {
            // The is test fails for null and for other types, so Equals(null) returns false. An
            // instance of a derived type passes and is compared on these fields only.
            if (!(obj is AntennaAndReceiverDescriptor))
            {
                return false;
            }
            
            return this == (AntennaAndReceiverDescriptor)obj;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data
        /// structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            // Built from fields that == compares, so equal instances hash alike.
            return m_AntennaSetupId.GetHashCode() * 31 + (m_ReceiverSerialNumber == null ? 0 : m_ReceiverSerialNumber.GetHashCode());
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // A null antenna descriptor gives an empty builder rather than an exception. For
            // example, "ANT1" with receiver type "REC1" gives "ANT1, REC1", and without a receiver
            // type it gives "ANT1".
            StringBuilder sb = new StringBuilder(m_AntennaDescriptor);
            
            if (ReceiverTypeDescriptorAvailable)
            {
                sb.Append(", ");
                sb.Append(m_ReceiverTypeDescriptor);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public object Clone()
        {
            // Strings are immutable, so sharing the references still gives an independent copy.
            // Nulls carry over, so each Available property on the copy matches this instance.
            return new AntennaAndReceiverDescriptor(m_StationId, m_AntennaDescriptor, m_AntennaSetupId, m_AntennaSerialNumber, m_ReceiverTypeDescriptor, m_ReceiverFirmwareVersion, m_ReceiverSerialNumber);
        }

        /// <summary>
        /// Reads the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public static AntennaAndReceiverDescriptor Read(IPropertyKey key)
        {
            // The names go into a list only so the presence of each value can be tested before
            // anything is read.
            List<string> names = new List<string>(key.GetValueNames());
            
            // Only these three values are required. If any one is missing, null is returned and
            // nothing is read.
            if ((names.Contains("StationId")) &&
                (names.Contains("AntennaDescriptor")) &&
                (names.Contains("AntennaSetupId")))
            {
                // These unboxing casts need the stored value to be exactly a boxed ushort and a
                // boxed byte, the types Write stores. A value boxed as any other type throws
                // InvalidCastException.
                ushort stationId = (ushort)key.Read("StationId", (object)0);
                string antennaDescriptor = (string)key.Read("AntennaDescriptor", (object)string.Empty);
                byte antennaSetupId = (byte)key.Read("AntennaSetupId", (object)0);
                
                // The optional values are read as a chain. Receiver values are looked at only when
                // an antenna serial number is present, and firmware version and receiver serial
                // number only when a receiver type is present.
                if (names.Contains("AntennaSerialNumber"))
                {
                    string antennaSerialNumber = (string)key.Read("AntennaSerialNumber", (object)string.Empty);

                    // Without a receiver type all three receiver fields stay null, even if a
                    // firmware version or receiver serial number is stored.
                    if (names.Contains("ReceiverTypeDescriptor"))
                    {
                        string receiverTypeDescriptor = (string)key.Read("ReceiverTypeDescriptor", (object)string.Empty);
                        string receiverFirmwareVersion = (string)key.Read("ReceiverFirmwareVersion", (object)string.Empty);
                        string receiverSerialNumber = (string)key.Read("ReceiverSerialNumber", (object)string.Empty);

                        return new AntennaAndReceiverDescriptor(stationId, antennaDescriptor, antennaSetupId, antennaSerialNumber, receiverTypeDescriptor, receiverFirmwareVersion, receiverSerialNumber);
                    }

                    return new AntennaAndReceiverDescriptor(stationId, antennaDescriptor, antennaSetupId, antennaSerialNumber);
                }
                
                return new AntennaAndReceiverDescriptor(stationId, antennaDescriptor, antennaSetupId);
            }
            
            return null;
        }

        /// <summary>
        /// Writes the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        public void Write(IPropertyKey key)
        {
            // These value names must match the ones Read checks for. Renaming one makes Read
            // return null, or drop optional fields, for stores written under the old name.
            key.Write("StationId", (object)m_StationId);
            key.Write("AntennaDescriptor", (object)m_AntennaDescriptor);
            key.Write("AntennaSetupId", (object)m_AntennaSetupId);
            
            // Each optional value is written only when non-null, so an unavailable field leaves no
            // entry, and Read then returns it as null.
            if (AntennaSerialNumberAvailable)
            {
                key.Write("AntennaSerialNumber", (object)m_AntennaSerialNumber);
            }
            
            if (ReceiverTypeDescriptorAvailable)
            {
                key.Write("ReceiverTypeDescriptor", (object)m_ReceiverTypeDescriptor);
            }
            
            if (ReceiverFirmwareVersionAvailable)
            {
                key.Write("ReceiverFirmwareVersion", (object)m_ReceiverFirmwareVersion);
            }
            
            if (ReceiverSerialNumberAvailable)
            {
                key.Write("ReceiverSerialNumber", (object)m_ReceiverSerialNumber);
            }
        }
    }
}
