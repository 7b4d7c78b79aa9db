/*
 * Holds the license content of one protection lock, either a dongle or a software lock, identified
 * by its Uri and serial. It converts that content to and from a fixed 32-byte layout.
 * GenerateBitStream writes the version, the geofence number, a 16-bit expiry day count, packed
 * product-name and protection-type bits, and four 16-bit counts. SetNodeCode reads the same layout
 * back from bytes and the NodeCode setter reads it from hex text, while BitStream and the NodeCode
 * getter render it as hex. CopyFrom copies identity plus content and CopyKeys copies only content;
 * ShallowEquals and DeepEquals compare at those same two levels.
 */
using System;
using System.Collections.Generic;
using Brimeto.IS.GlobalStringTables;
namespace Brimeto.IS.Base
{
    [Serializable]
    public class LockImage : ILock
    {
        /// <summary>
        /// Day zero for expiry values: the stored expiry is a count of whole days after this
        /// moment, and the stream holds it in 16 bits, so at most 65535 days can be expressed.
        /// </summary>
        public static readonly DateTime START_FOR_EXPIRE_DT = new DateTime(2005, 1, 1);

        uint m_Serial;
        string m_Uri;
        ProtectionLockType m_LockType = ProtectionLockType.LT_Dongle;

        int m_Version;
        int m_GeoFencingNumber;
        string m_HardDiskID = string.Empty;
        string m_EthernetAddress = string.Empty; 
        /// <summary>
        /// When the state was last checked; CopyKeys carries it along, and LockSet.Synchronize
        /// takes the keys of whichever matching image has the later time.
        /// </summary>
        DateTime m_CheckTime;
        bool m_Valid;
        /// <summary>
        /// One flag per ProtectionType, indexed by the enum's numeric value, so only values 0
        /// through 17 can be read or set without an IndexOutOfRangeException.
        /// </summary>
        bool[] m_Enabled;
        /// <summary>
        /// Five ProductName flags, indexed the same way as m_Enabled.
        /// </summary>
        bool[] m_ProductNameSet;
        /// <summary>
        /// Four ProtectionCount values; the stream carries each one as 16 bits.
        /// </summary>
        int[] m_Count;
        /// <summary>
        /// When false, GenerateBitStream writes an expiry of 0 and ignores m_ExpireDate.
        /// </summary>
        bool m_HasExpire;
        DateTime m_ExpireDate;

        /// <summary>
        /// Starts with every flag off, all counts zero, no expiry and Valid true; the version,
        /// geofence number and serial stay zero until they are set.
        /// </summary>
        public LockImage(string uri, DateTime ti, ProtectionLockType lType)
        {
            m_Enabled = new bool[18];
            m_ProductNameSet = new bool[5];
            m_Count = new int[4];
            
            m_LockType = lType;
            m_Uri = uri;
            m_CheckTime = ti;
            m_Valid = true;
            m_HasExpire = false;
        }

        public LockImage(string uri, DateTime ti)
            :this(uri, ti, ProtectionLockType.LT_Dongle)
        {
        }

        /// <summary>
        /// The arrays are allocated before CopyFrom because CopyKeys writes into them element by
        /// element instead of replacing them.
        /// </summary>
        public LockImage(LockImage source)
        {
            m_Enabled = new bool[18];
            m_ProductNameSet = new bool[5];
            m_Count = new int[4];
            this.CopyFrom(source);
        }

        public int Version
        {
            get { return m_Version; }
            set { m_Version = value; }
        }

        public int GeoFencingNumber
        {
            get { return m_GeoFencingNumber; }
            set { m_GeoFencingNumber = value; }
        }

        public ProtectionLockType LockType
        {
            get { return m_LockType; }
            set { m_LockType = value; }
        }

        public string HardDiskID
        {
            get { return m_HardDiskID; }
            // Stored in upper case, so any casing given yields the same stored text; a null value
            // throws NullReferenceException from ToUpper.
            set { m_HardDiskID = value.ToUpper(); }
        }

        public string EthernetAddress
        {
            get { return m_EthernetAddress; }
            set { m_EthernetAddress = value.ToUpper(); }
        }

        /// <summary>
        /// Copies identity (serial, Uri, lock type, disk and Ethernet IDs), then the license
        /// content and check state through CopyKeys; the copy constructor relies on this.
        /// </summary>
        public void CopyFrom(LockImage source)
        {
            m_Serial = source.Serial;
            m_Uri = source.Uri;
            m_Version = source.Version;
            m_LockType = source.LockType;      
            this.m_HardDiskID = source.m_HardDiskID;
            this.m_EthernetAddress = source.m_EthernetAddress;
            CopyKeys(source);
        }

        /// <summary>
        /// Copies only the license content and check state, leaving Serial, Uri, LockType and the
        /// hardware IDs alone; LockSet uses it to update an entry it already holds with data from a
        /// matching image.
        /// </summary>
        public void CopyKeys(LockImage source)
        {
            m_Valid = source.Valid;
            m_CheckTime = source.Time;
            m_HasExpire = source.HasExpire;
            m_ExpireDate = source.ExpireDate;
            m_GeoFencingNumber = source.GeoFencingNumber;
            m_Version = source.m_Version;

            // Each loop walks every slot by index, so it covers enum values 0 through 17, 0
            // through 4 and 0 through 3.
            for (int i = 0; i < 18; i++)
            {
                m_Enabled[i] = source.IsEnabled((ProtectionType)i);
            }

            for (int i = 0; i < 5; i++)
            {
                m_ProductNameSet[i] = source.IsProductNameSet((ProductName)i);
            }

            for (int i = 0; i < 4; i++)
            {
                m_Count[i] = source.Count((ProtectionCount)i);
            }
        }

        /// <summary>
        /// Deep copy through the copy constructor; the clone gets new arrays, so changing it does
        /// not touch this image.
        /// </summary>
        public LockImage Clone()
        {
            return new LockImage(this);
        }

        /// <summary>
        /// Identity test only: two images match when Uri and Serial are equal, whatever their
        /// content; LockSet uses this to find the entry for a given lock.
        /// </summary>
        public bool ShallowEquals(object obj)
        {
            if (obj is LockImage)
            {
                LockImage objected = (LockImage)obj;
                if ((this.Uri == objected.Uri) &&
                    (this.Serial == objected.Serial))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Requires an identity match plus equal expiry flag and date, validity, version, geofence
        /// number, and every enabled flag, product name and count. Time, LockType and the hardware
        /// IDs are not compared, so images that differ only in those count as equal.
        /// </summary>
        public bool DeepEquals(object obj)
        {
            if (obj is LockImage)
            {
                LockImage objected = (LockImage)obj;
                if ((this.Uri == objected.Uri) &&
                    (this.Serial == objected.Serial))
                {
                    if (this.HasExpire != objected.HasExpire)
                        return false;
                    if (this.ExpireDate != objected.ExpireDate)
                        return false;
                    if (this.Valid != objected.Valid)
                        return false;
                    if (this.Version != objected.Version)
                        return false;
                    if (this.GeoFencingNumber != objected.GeoFencingNumber)
                        return false;
                    if (this.Version != objected.Version)
                        return false;
                    for (int i = 0; i < 18; i++)
                    {
                        if (m_Enabled[i] != objected.IsEnabled((ProtectionType)i)) return false;
                    }
                    for (int i = 0; i < 5; i++)
                    {
                        if (m_ProductNameSet[i] != objected.IsProductNameSet((ProductName)i)) return false;
                    }
                    for (int i = 0; i < 4; i++)
                    {
                        if (m_Count[i] != objected.Count((ProtectionCount)i)) return false;
                    }

                    return true;
                }
            }
            return false;
        }

        public void SetEnable(ProtectionType pt, bool enable)
        {
            m_Enabled[(int)pt] = enable;
        }

        public void SetProductName(ProductName pn, bool set)
        {
            m_ProductNameSet[(int)pn] = set;
        }

        public void SetCount(ProtectionCount pc, int count)
        {
            m_Count[(int)pc] = count;
        }

        /// <summary>
        /// Zero means no expiry and leaves m_ExpireDate unchanged. Any other value sets the date
        /// that many days after START_FOR_EXPIRE_DT; for example, 10 gives the base date plus ten
        /// days.
        /// </summary>
        public void SetExpire(int daysSince2005)
        {
            if (daysSince2005 == 0)
            {
                m_HasExpire = false;
            }
            else
            {
                m_ExpireDate = START_FOR_EXPIRE_DT +
                                new TimeSpan(daysSince2005, 0, 0, 0);
                m_HasExpire = true;
            }
        }

        /// <summary>
        /// Decodes the layout written by GenerateBitStream, reading bytes 0 through 23; unlike the
        /// NodeCode setter, it does not touch Serial.
        /// </summary>
        public void SetNodeCode(byte[] by)
        {
            // by is 32 bytes long!
            // the first byte is the version number
            Version = by[0];
            // the 2nd byte is the geo-fence number
            GeoFencingNumber = by[1];
            // next 2 bytes describes the expiration date
            int expire = (by[2] << 8) | by[3];
            SetExpire(expire);

            // then the ProductName
            int shift = 7;
            // Product names occupy the high five bits of byte 4, most significant bit first: name
            // 0 is bit 7 and name 4 is bit 3.
            int bPointer = 4;
            for (int i = 0; i < 5; i++)
            {
                if ((by[bPointer] & (1 << shift)) != 0)
                    m_ProductNameSet[i] = true;
                else
                    m_ProductNameSet[i] = false;
                shift--;
                // After bit 0 the reader moves to bit 7 of the next byte; with only five names,
                // this never happens in this loop.
                if (shift < 0)
                {
                    shift = 7;
                    bPointer++;
                }
            }

            // then the Protection  ProtectionType
            shift = 7;
            // The 18 protection flags span byte 8 (types 0-7), byte 9 (types 8-15) and the top two
            // bits of byte 10 (types 16 and 17).
            bPointer = 8;
            for (int i = 0; i < 18; i++)
            {
                if ((by[bPointer] & (1 << shift)) != 0)
                    m_Enabled[i] = true;
                else
                    m_Enabled[i] = false;
                shift--;
                if (shift < 0)
                {
                    shift = 7;
                    bPointer++;
                }
            }

            // then the count
            bPointer = 16;
            for (int i = 0; i < 4; i++)
            {
                // Each count is big-endian: bytes 16-17 hold count 0, so the bytes 0x01 0x2C give
                // 300.
                m_Count[i] = (by[bPointer] << 8) | (by[bPointer + 1]);
                bPointer += 2;
            }
        }

        /// <summary>
        /// Builds the 32-byte layout that SetNodeCode and the NodeCode setter read back; bytes 5-7,
        /// 11-15 and 24-31 are never written and stay zero from the new array.
        /// </summary>
        public byte[] GenerateBitStream()
        {
            byte[] by = new byte[32];

            // the first byte is the version number
            by[0] = (byte)m_Version;
            // the 2nd byte is the geo-fence number
            by[1] = (byte)m_GeoFencingNumber;

            // the next two bytes describe the expiring date
            if (m_HasExpire)
            {
                TimeSpan span = m_ExpireDate - START_FOR_EXPIRE_DT;
                // Only the low 16 bits of the day count are kept. An expiry on the base date
                // itself encodes as 0, which SetExpire reads back as no expiry.
                int expire = (int)span.Days;
                by[2] = (byte)((expire >> 8) & 0x00ff);
                by[3] = (byte)(expire & 0x00ff);
            }
            else
            {
                by[2] = 0;
                by[3] = 0;
            }


            // starting at byte 4, the ProductNames
            int shift = 7;
            // Mirrors the decoding in SetNodeCode: bit 7 of byte 4 is product name 0, and each
            // later name takes the next lower bit.
            int bPointer = 4;
            by[bPointer] = 0;
            for (int i = 0; i < 5; i++)
            {
                if (m_ProductNameSet[i])
                    by[bPointer] |= (byte)(1 << shift);

                shift--;
                if (shift < 0)
                {
                    shift = 7;
                    bPointer++;
                    by[bPointer] = 0;
                }
            }

            // starting at byte 8, the ProtectionTypes
            shift = 7;
            bPointer = 8;
            by[bPointer] = 0;
            for (int i = 0; i < 18; i++)
            {
                if (m_Enabled[i])
                    by[bPointer] |= (byte)(1 << shift);
                shift--;
                if (shift < 0)
                {
                    shift = 7;
                    bPointer++;
                    by[bPointer] = 0;
                }
            }


            // and finally the Counts
            bPointer = 16;
            // Counts are written high byte first and masked to 16 bits, so a count of 70000 would
            // be stored as 4464.
            for (int i = 0; i < 4; i++)
            {
                by[bPointer] = (byte)((m_Count[i] >> 8) & 0x00ff);
                by[bPointer + 1] = (byte)(m_Count[i] & 0x00ff);
                bPointer += 2;
            }
            return by;
        }

        /// <summary>
        /// The index is the enum's numeric value; a value outside 0-17 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public bool IsEnabled(ProtectionType pt)
        {
            return m_Enabled[(int)pt];
        }

        public bool IsProductNameSet(ProductName productName)
        {
            return m_ProductNameSet[(int)productName];
        }

        public int Count(ProtectionCount pc)
        {
            return m_Count[(int)pc];
        }

        public DateTime ExpireDate
        {
            get { return m_ExpireDate; }
            set { m_ExpireDate = value; }
        }

        public bool HasExpire
        {
            get { return m_HasExpire; }
            set { m_HasExpire = value; }
        }

        /// <summary>
        /// Reading yields a lock-type letter, the product letter, two hex digits of version, eight
        /// of serial and the 64-digit BitStream. Writing parses the same shape, taking the serial
        /// from characters 4-11 and the stream from character 12 onward.
        /// </summary>
        public string NodeCode
        {
            set
            {
                // Parses hex with Convert in base 16; text with non-hex digits, or shorter than 60
                // characters (12 of prefix plus 48 read from the stream), throws.
                string coder = value;
                // Serial number at offset 4, and length of 8
                m_Serial = Convert.ToUInt32(coder.Substring(4, 8), 16);
                // remove the first 12 digits
                coder = coder.Remove(0, 12);

                // the version and the geo-fence number
                m_Version = Convert.ToInt32(coder.Substring(0, 2), 16);
                m_GeoFencingNumber = Convert.ToInt32(coder.Substring(2, 2), 16);

                // the expiration date
                byte high = Convert.ToByte(coder.Substring(4, 2), 16);
                byte low = Convert.ToByte(coder.Substring(6, 2), 16);
                int expire = (high << 8) | low;
                SetExpire(expire);

                // then the ProductName
                byte current = Convert.ToByte(coder.Substring(8, 2), 16);
                int shift = 7;
                // cPointer counts hex characters at two per byte, so character 8 is stream byte 4,
                // character 16 is byte 8 and character 32 is byte 16.
                int cPointer = 8;
                for (int i = 0; i < 5; i++)
                {
                    if ((current & (1 << shift)) == (1 << shift))
                        m_ProductNameSet[i] = true;
                    else
                        m_ProductNameSet[i] = false;
                    shift--;
                    if (shift < 0)
                    {
                        shift = 7;
                        cPointer += 2;
                        current = Convert.ToByte(coder.Substring(cPointer, 2), 16);
                    }
                }

                // then the ProtectionType
                current = Convert.ToByte(coder.Substring(16, 2), 16);
                shift = 7;
                cPointer = 16;
                for (int i = 0; i < 18; i++)
                {
                    if ((current & (1 << shift)) == (1 << shift))
                        m_Enabled[i] = true;
                    else
                        m_Enabled[i] = false;
                    shift--;
                    if (shift < 0)
                    {
                        shift = 7;
                        cPointer += 2;
                        current = Convert.ToByte(coder.Substring(cPointer, 2), 16);
                    }
                }

                // then the count
                cPointer = 32;
                for (int i = 0; i < 4; i++)
                {
                    high = Convert.ToByte(coder.Substring(cPointer, 2), 16);
                    low = Convert.ToByte(coder.Substring(cPointer + 2, 2), 16);
                    m_Count[i] = (high << 8) | low;
                    cPointer += 4;
                }
            }
            get
            {
                string str = "";
                // When the lock type is neither dongle nor software, no letter is written and the
                // prefix is one character shorter.
                if (m_LockType == ProtectionLockType.LT_Dongle)
                {
                    str += "D";
                }
                else if (m_LockType == ProtectionLockType.LT_Software)
                {
                    str += "L";
                }
                // The Product code is Moby: M
                str += "M".ToCharArray()[0];
                // Then goes version
                str += m_Version.ToString("x2");
                // Serial number
                string serial = this.Serial.ToString("x8");
                // The format x8 pads to eight lowercase hex digits; for example, serial 255
                // becomes 000000ff.
                str += serial;
                // Then goes bitstreams which means the protection
                str += BitStream;
                return str;
            }
        }

        public string BitStream
        {
            // a string that describes the bitstream, which has 32 bytes
            get
            {
                // Each byte becomes two lowercase hex digits, high nibble first; for example, 0xA5
                // gives a5, so the result is always 64 characters.
                byte[] by = GenerateBitStream();
                string blind = "";
                for (int i = 0; i < 32; i++)
                {
                    byte b = (byte)((by[i] >> 4) & 0x0f);
                    blind += b.ToString("x");
                    b = (byte)((by[i]) & 0x0f);
                    blind += b.ToString("x");
                }

                return blind;
            }
        }

        // Whether this image is valid
        public bool Valid
        {
            get { return m_Valid; }
            set { m_Valid = value; }
        }

        // The time the system checked. It is used for synchronization.
        public DateTime Time
        {
            get { return m_CheckTime; }
            set { m_CheckTime = value; }
        }

        // The serial number of the dongle or the node locked functionality.
        public uint Serial
        {
            get { return m_Serial; }
            set { m_Serial = value; }
        }

        // Where the stuff comes from, a file name or a location where the stuff is present.
        public string Uri
        {
            get { return m_Uri; }
            set { m_Uri = value; }
        }

        /// <summary>
        /// The resource key is ProtectionType_ followed by the enum name; a numeric value with no
        /// defined name falls back to the Unknown entry.
        /// </summary>
        public string GetDescription(ProtectionType pt)
        {
            if (Enum.IsDefined(typeof(ProtectionType), pt))
            {
                return AssemblyContext.GetResourceString("Protection",
                            "ProtectionType_" + pt.ToString());
            }
            else
            {
                return AssemblyContext.GetResourceString("Protection", "Unknown");
            }
        }

        public string GetDescription(ProtectionCount pc)
        {
            if (Enum.IsDefined(typeof(ProtectionCount), pc))
            {
                return AssemblyContext.GetResourceString("Protection",
                            "ProtectionCount_" + pc.ToString());
            }
            else
            {
                return AssemblyContext.GetResourceString("Protection", "Unknown");
            }
        }

        /// <summary>
        /// Static counterpart for product names, using the ProductName_ key prefix and the same
        /// Unknown fallback.
        /// </summary>
        public static string GetProductName(ProductName pn)
        {
            if (Enum.IsDefined(typeof(ProductName), pn))
            {
                return AssemblyContext.GetResourceString("Protection",
                            "ProductName_" + pn.ToString());
            }
            else
            {
                return AssemblyContext.GetResourceString("Protection", "Unknown");
            }
        }

        /// <summary>
        /// Adds with no upper bound on the int; only the low 16 bits survive GenerateBitStream.
        /// </summary>
        public void AddCount(ProtectionCount pc, UInt16 count)
        {
            m_Count[(int)pc] += count;
        }


    }
}
