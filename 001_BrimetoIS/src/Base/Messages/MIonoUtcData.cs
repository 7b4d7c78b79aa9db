/*
 * Carries one IonoUtcData record as a message, exposing each of its values through a pass-through
 * property and implementing ISatInfoData with a satellite ID that always reads 0. Unlike the
 * ephemeris wrappers, the copy constructor does not clone the record but builds a new one and
 * copies eighteen values across by property, and Clone relies on that constructor. The Storage and
 * System subclasses reuse these constructors.
 */
using System;
using Brimeto.Geodetic.Math;
using Brimeto.IS.Base.GNSS;
using Brimeto.IS.Base.Notifier;


namespace Brimeto.IS.Base.Messages
{
	/// <summary>
	/// Summary description for MIonoUtcData.
	/// </summary>
	/// 

    [Serializable()]
    public class MIonoUtcData : MBaseMessage, ISatInfoData
	{
		#region Field Members

		private IonoUtcData m_MyIonoUtcData;

		#endregion Field Members

		#region Constructors

		public MIonoUtcData ()
		{
			// Starts from a default record; every value stays at what the IonoUtcData constructor
			// gives it until set through the properties.
			m_MyIonoUtcData = new IonoUtcData();
		}

		public MIonoUtcData ( IonoUtcData ionoData )
		{
			// Clones the given record so the caller's copy and this message change apart; a null
			// ionoData throws.
			m_MyIonoUtcData = ( IonoUtcData ) ionoData.Clone ();
		}

		public MIonoUtcData ( MIonoUtcData source ) : base ( source )
		{
			// Rebuilds the record from the source's properties instead of cloning it, so any
			// IonoUtcData field without a property in this class starts at its default in the copy
			// rather than at the source's value.
			m_MyIonoUtcData = new IonoUtcData();
			m_MyIonoUtcData.Alpha0 = source.Alpha0;
			m_MyIonoUtcData.Alpha1 = source.Alpha1;
			m_MyIonoUtcData.Alpha2 = source.Alpha2;
			m_MyIonoUtcData.Alpha3 = source.Alpha3;
			m_MyIonoUtcData.Beta0 = source.Beta0;
			m_MyIonoUtcData.Beta1 = source.Beta1;
			m_MyIonoUtcData.Beta2 = source.Beta2;
			m_MyIonoUtcData.Beta3 = source.Beta3;
			m_MyIonoUtcData.ASub0 = source.ASub0;
			m_MyIonoUtcData.ASub1 = source.ASub1;
			m_MyIonoUtcData.TSub0T = source.TSub0T;
			m_MyIonoUtcData.DeltaTls = source.DeltaTls;
			m_MyIonoUtcData.DeltaTlsf = source.DeltaTlsf;
			m_MyIonoUtcData.IonTime = source.IonTime;
			m_MyIonoUtcData.WnSubt = source.WnSubt;
			m_MyIonoUtcData.WnSubLsf = source.WnSubLsf;
			m_MyIonoUtcData.Dn = source.Dn;
			m_MyIonoUtcData.IonWeek = source.IonWeek;
		}

		#endregion Constructors
		
		#region Public Methods

		public override Object Clone ()
		{
			// Goes through the copy constructor above, so the clone carries the same eighteen
			// values in a fresh record.
			MIonoUtcData rc = new MIonoUtcData ( this );

			return rc;
		}

		#endregion Public Methods
		
		#region Properties

        public override string MessageName
        {
            get { return "Iono UTC data"; }
        }

        public IonoUtcData MyIonoUtcData
		{
			get { return (IonoUtcData)m_MyIonoUtcData.Clone ();}
		}

		public Double Alpha0
		{
			get { return m_MyIonoUtcData.Alpha0;}
			set { m_MyIonoUtcData.Alpha0 = value;}
		}

		public Double Alpha1
		{
			get { return m_MyIonoUtcData.Alpha1;}
			set { m_MyIonoUtcData.Alpha1 = value;}
		}

		public Double Alpha2
		{
			get { return m_MyIonoUtcData.Alpha2;}
			set { m_MyIonoUtcData.Alpha2 = value;}
		}

		public Double Alpha3
		{
			get { return m_MyIonoUtcData.Alpha3;}
			set { m_MyIonoUtcData.Alpha3 = value;}
		}

		public Double Beta0
		{
			get { return m_MyIonoUtcData.Beta0;}
			set { m_MyIonoUtcData.Beta0 = value;}
		}

		public Double Beta1
		{
			get { return m_MyIonoUtcData.Beta1;}
			set { m_MyIonoUtcData.Beta1 = value;}
		}

		public Double Beta2
		{
			get { return m_MyIonoUtcData.Beta2;}
			set { m_MyIonoUtcData.Beta2 = value;}
		}

		public Double Beta3
		{
			get { return m_MyIonoUtcData.Beta3;}
			set { m_MyIonoUtcData.Beta3 = value;}
		}

		public Double ASub0
		{
			get { return m_MyIonoUtcData.ASub0;}
			set { m_MyIonoUtcData.ASub0 = value;}
		}

		public Double ASub1
		{
			get { return m_MyIonoUtcData.ASub1;}
			set { m_MyIonoUtcData.ASub1 = value;}
		}

		public Double TSub0T
		{
			get { return m_MyIonoUtcData.TSub0T;}
			set { m_MyIonoUtcData.TSub0T = value;}
		}

		public Double DeltaTls
		{
			get { return m_MyIonoUtcData.DeltaTls;}
			set { m_MyIonoUtcData.DeltaTls = value;}
		}

		public Double DeltaTlsf
		{
			get { return m_MyIonoUtcData.DeltaTlsf;}
			set { m_MyIonoUtcData.DeltaTlsf = value;}
		}

		public Double IonTime
		{
			get { return m_MyIonoUtcData.IonTime;}
			set { m_MyIonoUtcData.IonTime = value;}
		}

		public Byte WnSubt
		{
			get { return m_MyIonoUtcData.WnSubt;}
			set { m_MyIonoUtcData.WnSubt = value;}
		}

		public Byte WnSubLsf
		{
			get { return m_MyIonoUtcData.WnSubLsf;}
			set { m_MyIonoUtcData.WnSubLsf = value;}
		}

		public Byte Dn
		{
			get { return m_MyIonoUtcData.Dn;}
			set { m_MyIonoUtcData.Dn = value;}
		}

		public Int32 IonWeek
		{
			get { return m_MyIonoUtcData.IonWeek;}
			set { m_MyIonoUtcData.IonWeek = value;}
		}

		public Int16 SatID
		{
			// No record field backs SatID: the getter always returns 0 and the setter discards
			// whatever is assigned.
			get { return 0 ;}
			set { }
		}

        public string Output
        {
            // Reports only DeltaTls, formatted with Double.ToString; a value of 18 gives "Iono UTC
            // data: Leap seconds: 18".
            get { return "Iono UTC data: Leap seconds: " + m_MyIonoUtcData.DeltaTls.ToString(); }
        }
        #endregion Properties
    }
}
