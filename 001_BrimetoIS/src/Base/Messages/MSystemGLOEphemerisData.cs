/*
 * System-side GLONASS ephemeris message; unlike the storage variant it can only be built from an
 * existing record or message, and the base class clones either one.
 */
using System;
using Brimeto.IS.Base.GNSS;

namespace Brimeto.IS.Base.Messages
{
	/// <summary>
	/// Summary description for MSystemGLOEphemerisData.
	/// </summary>
	/// 
	[Serializable()]
	public class MSystemGLOEphemerisData : MGLOEphemerisData
	{
		public MSystemGLOEphemerisData ( GLOEphemerisData glodata ) : base ( glodata )
		{}

		public MSystemGLOEphemerisData ( MSystemGLOEphemerisData source ) : base ( source )
		{}

		public override Object Clone ()
		{
			MSystemGLOEphemerisData rc = new MSystemGLOEphemerisData ( this );

			return rc;
		}
	}
}
