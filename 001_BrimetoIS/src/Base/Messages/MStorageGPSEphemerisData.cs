/*
 * Storage-side GPS ephemeris message whose constructors defer to MGPSEphemerisData; Clone goes
 * through the copy constructor, which clones the record so copies do not share it.
 */
using System;
using Brimeto.IS.Base.GNSS;

namespace Brimeto.IS.Base.Messages
{
	/// <summary>
	/// Summary description for MStorageGPSEphemerisData.
	/// </summary>
	/// 
	[Serializable()]
	public class MStorageGPSEphemerisData : MGPSEphemerisData
	{
		public MStorageGPSEphemerisData ( Int16 satNumber ) : base ( satNumber )
		{}

		public MStorageGPSEphemerisData ( GPSEphemerisData gpsData ) : base ( gpsData )
		{}

		public MStorageGPSEphemerisData ( MStorageGPSEphemerisData source ) : base ( source )
		{}

		public override Object Clone ()
		{
			MStorageGPSEphemerisData rc = new MStorageGPSEphemerisData ( this );

			return rc;
		}
	}
}
