/*
 * Storage-side observation message on top of MObservationBlock, differing only in its name and
 * Clone.
 */
using System;
using Brimeto.IS.Base.GNSS;

namespace Brimeto.IS.Base.Messages
{
	/// <summary>
	/// Summary description for MStorageObservationBlock.
	/// </summary>
	/// 
	[Serializable()]
	public class MStorageObservationBlock : MObservationBlock
	{
		public MStorageObservationBlock ()
		{}

		public MStorageObservationBlock ( ObservationData obsData )
		{
			// Uses obsData directly, without a clone, so the caller still holds the same record.
			this.MyObservationData = obsData;
		}

		public MStorageObservationBlock ( MStorageObservationBlock data ) : base ( data )
		{}

		public override Object Clone ()
		{
			// Copies through the base copy constructor, which clones the record.
			MStorageObservationBlock rc = new MStorageObservationBlock ( this );

			return rc;
		}

        public override string MessageName
        {
            get { return "MStorageObservationBlock"; }
        }
    }
}
