/*
 * Older observation message holding only a receive time, a satellite count and a display line
 * built from the two.
 */
using System;
using Brimeto.IS.Base.Notifier;
using Brimeto.IS.Base.GNSS;


namespace Brimeto.IS.Base.Messages
{
	/// <summary>
	/// Summary description for MObservationBlockOld.
	/// </summary>
	[Serializable()]
	public class MObservationBlockOld : MBaseMessage
	{
		#region Members

		private string	 m_ReceivingInfo;
		private DateTime m_ReceivingTime;
		private Int32	 m_NumOfSats;

		#endregion Members

		#region Public Methods

		public MObservationBlockOld ( DateTime timeStruct, Int32 numOfSats ) 
		{
			m_ReceivingTime = timeStruct;

			m_NumOfSats   = numOfSats;

			// Two spaces separate the time and the count; with a count of 7 the line ends in "  7
			// Sats", and the time part follows the current culture's long time format.
			m_ReceivingInfo		= m_ReceivingTime.ToLongTimeString() + "  "+ m_NumOfSats.ToString() + " Sats";
		}

		public MObservationBlockOld ( MObservationBlockOld blockSource) : base ( blockSource )
		{
			this.m_ReceivingTime= blockSource.ReceivingTime;
			this.m_NumOfSats	= blockSource.NumOfSats;
			// The display text is copied as stored, not rebuilt, so text set through ReceivingInfo
			// carries over to the copy.
			this.m_ReceivingInfo    = blockSource.ReceivingInfo;
		}

		public override Object Clone ()
		{
			MObservationBlockOld rc = new MObservationBlockOld (  this );

			return rc;
		}

		#endregion Public Methods

		#region Properties

        public override string MessageName
        {
            get { return "MObservationBlockOld"; }
        }

      	public string ReceivingInfo
		{
			get { return m_ReceivingInfo ; }
			set { m_ReceivingInfo = value ; }
		}

		public DateTime ReceivingTime
		{
			get { return m_ReceivingTime ; }
		}

		public Int32 NumOfSats
		{
			get { return m_NumOfSats ; }
			// Setting the count rebuilds the display line in the constructor's format, overwriting
			// any text assigned through ReceivingInfo.
			set { m_NumOfSats = value; m_ReceivingInfo  = m_ReceivingTime.ToLongTimeString() + "  " + m_NumOfSats.ToString() + " Sats" ; }
		}

		#endregion Properties
	}
}
