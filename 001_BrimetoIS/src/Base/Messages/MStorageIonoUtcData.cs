/*
 * Storage-side iono/UTC message built on MIonoUtcData; the parameterless constructor gives a
 * default record, and Clone copies the values through the base copy constructor.
 */
using System;
using Brimeto.IS.Base.GNSS;

namespace Brimeto.IS.Base.Messages
{
	/// <summary>
	/// Summary description for MStorageIonoUtcData.
	/// </summary>
	/// 
	[Serializable()]
	public class MStorageIonoUtcData : MIonoUtcData
	{
		public MStorageIonoUtcData ()
		{}

		public MStorageIonoUtcData ( IonoUtcData ionoUtcdata ) : base ( ionoUtcdata )
		{}

		public MStorageIonoUtcData ( MStorageIonoUtcData source ) : base ( source )
		{}

		public override Object Clone ()
		{
			MStorageIonoUtcData rc = new MStorageIonoUtcData ( this );

			return rc;
		}
	}
}
