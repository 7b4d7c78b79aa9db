/*
 * System-side GPS ephemeris message; unlike the storage variant it can only be built from an
 * existing record or message, and the base class clones either one.
 */
using System;
using Brimeto.IS.Base.GNSS;

namespace Brimeto.IS.Base.Messages
{
	/// <summary>
	/// Summary description for MSystemGPSEphemerisData.
	/// </summary>
	/// 
	[Serializable()]
	public class MSystemGPSEphemerisData : MGPSEphemerisData
	{
		public MSystemGPSEphemerisData ( GPSEphemerisData gpsData ) : base ( gpsData )
		{}

		public MSystemGPSEphemerisData ( MSystemGPSEphemerisData source ) : base ( source )
		{}

		public override Object Clone ()
		{
			MSystemGPSEphemerisData rc = new MSystemGPSEphemerisData ( this );

			return rc;
		}
	}
}
