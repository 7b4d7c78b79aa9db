/*
 * Bundles raw measurement records, total-station data, approximate coordinates keyed by string and
 * a list of integer control points into one message. The main constructor stores the caller's
 * objects by reference, while the copy constructor fills new collections with copies of each
 * element.
 */
using System;
using System.Collections.Generic;
using Brimeto.Geodetic.Math;
using Brimeto.IS.Base.Notifier;

namespace Brimeto.IS.Base.Messages
{
	/// <summary>
	/// Summary description for MTerrestrialMeasurements.
	/// </summary>
	[Serializable()]
	public class MTerrestrialMeasurements : MBaseMessage
	{
		#region Public Properties

		public List < RawMeasurementData > RawDataList
		{
			get { return m_RawDataList; }
		}

		public TotalStationData TotalStationInfo
		{
			get { return m_TotalStationInfo; }
		}

		public Dictionary<String,Vector> ApproxCoordintates
		{
			get { return m_ApproxCoordintates; }
		}

		public List < Int32 > ControlPoints
		{
			get { return m_ControlPoints; }
		}

		#endregion Public Properties

		#region Private Members

		/// <summary>
		/// The initializers give the copy constructor empty collections to fill; the main
		/// constructor replaces them with the caller's objects.
		/// </summary>
		private List< RawMeasurementData > m_RawDataList = new List < RawMeasurementData >();
		private TotalStationData		   m_TotalStationInfo;

		private Dictionary<String, Vector> m_ApproxCoordintates = new Dictionary <String,Vector>();
		private List < Int32 >			   m_ControlPoints = new List < Int32 >();

		#endregion Private Members

		#region Public Methods

		public MTerrestrialMeasurements ( List < RawMeasurementData > rawDatList, TotalStationData tsData, 
						Dictionary<String,Vector> approxCoords,	List < Int32 >controlPts)
		{
			// Stores references, not copies; a null argument is stored as null, and the matching
			// property then returns null.
			m_RawDataList		= rawDatList;
			m_TotalStationInfo	= tsData;
			m_ApproxCoordintates= approxCoords;
            m_ControlPoints		= controlPts;
		}

		public MTerrestrialMeasurements ( MTerrestrialMeasurements src ) : base ( src )
		{
			// Each part is copied only when present in src; a null RawDataList, for example,
			// leaves the copy with an empty list of Count 0 rather than null.
			if ( src.RawDataList != null )
			{
				foreach ( RawMeasurementData data in src.RawDataList )
				{
					m_RawDataList.Add ( new RawMeasurementData ( data ) );
				}
			}

			if ( src.TotalStationInfo != null )
			{
				m_TotalStationInfo = new TotalStationData ( src.TotalStationInfo );
			}

			if ( src.ApproxCoordintates != null )
			{
				foreach ( KeyValuePair<String,Vector> pair in src.ApproxCoordintates )
				{
					// Each Vector is cloned rather than shared with src.
					m_ApproxCoordintates.Add ( pair.Key, ( Vector ) pair.Value.Clone () );
				}
			}

			if ( src.ControlPoints != null)
			{
				foreach ( Int32 point in src.ControlPoints )
				{
					m_ControlPoints.Add ( point );
				}
			}
		}

		public override Object Clone ()
		{
			MTerrestrialMeasurements rc = new MTerrestrialMeasurements ( this );

			return rc;
		}

		#endregion Public Methods
	}
}
