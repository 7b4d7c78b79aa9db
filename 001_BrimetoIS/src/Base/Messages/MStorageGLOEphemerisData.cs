/*
 * Storage-side GLONASS ephemeris message whose constructors all defer to MGLOEphemerisData; Clone
 * uses the copy constructor, so each clone gets its own cloned record.
 */
using System;
using Brimeto.IS.Base.GNSS;

namespace Brimeto.IS.Base.Messages
{
	/// <summary>
	/// Summary description for MStorageGLOEphemerisData.
	/// </summary>
	/// 
	[Serializable()]
	public class MStorageGLOEphemerisData : MGLOEphemerisData
	{
		public MStorageGLOEphemerisData ( Int16 satNumber ) : base ( satNumber )
		{}

		public MStorageGLOEphemerisData ( GLOEphemerisData glodata ) : base ( glodata )
		{}

		public MStorageGLOEphemerisData ( MStorageGLOEphemerisData source ) : base ( source )
		{}

		public override Object Clone ()
		{
			MStorageGLOEphemerisData rc = new MStorageGLOEphemerisData ( this );

			return rc;
		}
	}
}
