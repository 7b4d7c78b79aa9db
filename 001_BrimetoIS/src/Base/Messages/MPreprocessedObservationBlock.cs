/*
 * Observation message for preprocessed data that reuses MObservationBlock unchanged apart from its
 * name and Clone.
 */
using System;
using Brimeto.IS.Base.GNSS;

namespace Brimeto.IS.Base.Messages
{
	/// <summary>
	/// Summary description for MPreprocessedObservationBlock.
	/// </summary>
	/// 
	[Serializable()]
	public class MPreprocessedObservationBlock : MObservationBlock
	{
		public MPreprocessedObservationBlock ()
		{}

		public MPreprocessedObservationBlock ( ObservationData obsData )
		{
			// Replaces the empty record made by the base constructor with obsData itself, with no
			// clone, so the caller and the message share it.
			this.MyObservationData = obsData;
		}
 
		public MPreprocessedObservationBlock ( MObservationBlock data ) : base ( data )
		{}

		public override Object Clone ()
		{
			MPreprocessedObservationBlock rc = new MPreprocessedObservationBlock ( (MObservationBlock)this );

			return rc;
		}

        public override string MessageName
        {
            get { return "MPreprocessedObservationBlock"; }
        }
    }
}
