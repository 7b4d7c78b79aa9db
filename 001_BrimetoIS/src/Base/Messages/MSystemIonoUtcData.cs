/*
 * System-side iono/UTC message that can only be built from an existing record or message, never
 * empty; Clone uses the copy constructor.
 */
using System;
using Brimeto.IS.Base.GNSS;

namespace Brimeto.IS.Base.Messages
{
	[Serializable()]
	public class MSystemIonoUtcData : MIonoUtcData
	{
		public MSystemIonoUtcData ( IonoUtcData ionoUtcdata ) :base ( ionoUtcdata )
		{}

		public MSystemIonoUtcData ( MSystemIonoUtcData source ) : base ( source )
		{}

		public override Object Clone ()
		{
			MSystemIonoUtcData rc = new MSystemIonoUtcData ( this );

			return rc;
		}
	}
}
