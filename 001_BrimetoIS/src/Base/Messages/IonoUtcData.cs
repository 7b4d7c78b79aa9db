/*
 * Holds ionosphere coefficients and UTC parameters on top of SatInfoData as plain properties, with
 * no checks or conversions. Instances come from the parameterless constructor or from the copy
 * constructor. The copy constructor, which Clone uses, copies each value and passes the source's
 * SatID to the base class.
 */
namespace Brimeto.IS.Base.Messages
{
    using System;

    [Serializable()] public class IonoUtcData : SatInfoData,ICloneable
    {
        public double Alpha0 { 
            get{ return m_Alpha0;}
            set{m_Alpha0  = value;}
        }

        public double Alpha1 { 
            get{ return m_Alpha1;}
            set{m_Alpha1  = value;}
        }

        public double Alpha2 { 
            get{ return m_Alpha2;}
            set{m_Alpha2  = value;}
        }

        public double Alpha3 { 
            get{ return m_Alpha3;}
            set{m_Alpha3  = value;}
        }

        public double Beta0 { 
            get{ return m_Beta0;}
            set{m_Beta0  = value;}
        }

        public double Beta1 { 
            get{ return m_Beta1;}
            set{m_Beta1  = value;}
        }

        public double Beta2 { 
            get{ return m_Beta2;}
            set{m_Beta2  = value;}
        }

        public double Beta3 { 
            get{ return m_Beta3;}
            set{m_Beta3  = value;}
        }

        public double ASub0 { 
            get{ return m_ASub0;}
            set{m_ASub0  = value;}
        }

        public double ASub1 { 
            get{ return m_ASub1;}
            set{m_ASub1  = value;}
        }

        public double TSub0T { 
            get{ return m_TSub0T;}
            set{m_TSub0T  = value;}
        }

        public double DeltaTls { 
            get{ return m_DeltaTls;}
            set{m_DeltaTls  = value;}
        }

        public double DeltaTlsf { 
            get{ return m_DeltaTlsf;}
            set{m_DeltaTlsf  = value;}
        }

        public double IonTime { 
            get{ return m_IonTime;}
            set{m_IonTime  = value;}
        }

        /// <summary>
        /// Byte-typed, so these hold only 0 to 255; a caller with a wider week count must reduce it
        /// before assigning.
        /// </summary>
        public byte WnSubt { 
            get{ return m_WnSubt;}
            set{m_WnSubt  = value;}
        }

        public byte WnSubLsf { 
            get{ return m_WnSubLsf;}
            set{m_WnSubLsf  = value;}
        }

        public byte Dn { 
            get{ return m_Dn;}
            set{m_Dn  = value;}
        }

        /// <summary>
        /// Unlike the byte week fields, IonWeek is a full int.
        /// </summary>
        public int IonWeek { 
            get{ return m_IonWeek;}
            set{m_IonWeek  = value;}
        }

        /// <summary>
        /// Backing fields are declared after their properties; every property reads and writes its
        /// own field only.
        /// </summary>
        private double m_Alpha0;
        private double m_Alpha1;
        private double m_Alpha2;
        private double m_Alpha3;
        private double m_Beta0;
        private double m_Beta1;
        private double m_Beta2;
        private double m_Beta3;
        private double m_ASub0;
        private double m_ASub1;
        private double m_TSub0T;
        private double m_DeltaTls;
        private double m_DeltaTlsf;
        private double m_IonTime;
        private byte   m_WnSubt;
        private byte   m_WnSubLsf;
        private byte   m_Dn;
        private int    m_IonWeek;

        /// <summary>
        /// Returns the same fixed description whatever the values, so it can label the record but
        /// not show its contents.
        /// </summary>
        public string Output
        {
            get
            {
                return "Ionosphere and Utc information";
            }
        }

        /// <summary>
        /// Implicitly calls the parameterless SatInfoData constructor, so no satellite id is given;
        /// all values start at zero.
        /// </summary>
        public IonoUtcData()
        {}

        /// <summary>
        /// Copies all eighteen values; because they are doubles, bytes and an int, the copy shares
        /// nothing with source.
        /// </summary>
        public IonoUtcData(IonoUtcData source):base(source.SatID)
        {
            this.m_Alpha0 = source.Alpha0;
            this.m_Alpha1 = source.Alpha1;
            this.m_Alpha2 = source.Alpha2;
            this.m_Alpha3 = source.Alpha3;

            this.m_Beta0 = source.Beta0;
            this.m_Beta1 = source.Beta1;
            this.m_Beta2 = source.Beta2;
            this.m_Beta3 = source.Beta3;

            this.m_ASub0 = source.ASub0;
            this.m_ASub1 = source.ASub1;
            this.m_TSub0T = source.TSub0T;
            this.m_DeltaTls = source.DeltaTls;
            this.m_DeltaTlsf = source.DeltaTlsf;
            this.m_IonTime = source.IonTime;
            this.m_WnSubt = source.WnSubt;
            this.m_WnSubLsf = source.WnSubLsf;
            this.m_Dn = source.Dn;
            // Reads the field directly rather than the property; both give the same value.
            this.m_IonWeek = source.m_IonWeek;
        }

        /// <summary>
        /// Returns the copy as object; callers cast it back to IonoUtcData.
        /// </summary>
        public object Clone()
        {
            return new IonoUtcData(this);
        }
    }
}
