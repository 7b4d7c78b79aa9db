using System;
using System.Collections.Generic;

using Brimeto.Geodetic.Math;

namespace Brimeto.IS.Base
{
	/// <summary>
	/// A position (vector) of a station computed by a data analysis module, with its covariance,
	/// in the local north, east, height system.
	/// </summary>
	[Serializable]
	public class DAPosition : ICloneable
	{
		#region private members
		private int m_Type;
		private GPSTime m_ReceiveTimeStamp;
		private string m_Configuration;
		private int m_NumSat;
		private int m_NumSatGPS;
		private double m_Pdop;
		private int m_StationID;
		private int m_UniqueStationID;
		private int m_BaseID;
		private int m_UniqueBaseID;
		private Vector m_Vector = new Vector(3);
		private SymmetricMatrix m_Covariance = new SymmetricMatrix(3);
		private bool m_IsFixed;
		#endregion

		#region constructors
		/// <summary>
		/// A position of the given type and time.
		/// </summary>
		/// <param name="type">The position type.</param>
		/// <param name="receiveTimeStamp">The time the data were received.</param>
		/// <param name="configuration">The configuration that computed the position.</param>
		/// <param name="numSat">The number of satellites used.</param>
		/// <param name="numSatGPS">The number of GPS satellites used.</param>
		/// <param name="pdop">The PDOP.</param>
		public DAPosition(int type, GPSTime receiveTimeStamp, string configuration, int numSat, int numSatGPS, double pdop)
		{
			m_Type = type;
			m_ReceiveTimeStamp = receiveTimeStamp;
			m_Configuration = configuration;
			m_NumSat = numSat;
			m_NumSatGPS = numSatGPS;
			m_Pdop = pdop;
		}
		#endregion

		#region properties
		public int Type { get { return m_Type; } }
		public GPSTime ReceiveTimeStamp { get { return m_ReceiveTimeStamp; } }
		public int NumSat { get { return m_NumSat; } }
		public int NumSatGPS { get { return m_NumSatGPS; } }
		public double Pdop { get { return m_Pdop; } }

		public int StationID
		{
			get { return m_StationID; }
			set { m_StationID = value; }
		}

		public int UniqueStationID
		{
			get { return m_UniqueStationID; }
			set { m_UniqueStationID = value; }
		}

		public int BaseID
		{
			get { return m_BaseID; }
			set { m_BaseID = value; }
		}

		public int UniqueBaseID
		{
			get { return m_UniqueBaseID; }
			set { m_UniqueBaseID = value; }
		}

		/// <summary>
		/// North, east, height.
		/// </summary>
		public Vector Vector
		{
			get { return m_Vector; }
			set { m_Vector = value; }
		}

		/// <summary>
		/// The covariance of Vector.
		/// </summary>
		public SymmetricMatrix Covariance
		{
			get { return m_Covariance; }
			set { m_Covariance = value; }
		}

		public bool IsFixed
		{
			get { return m_IsFixed; }
			set { m_IsFixed = value; }
		}

		/// <summary>
		/// The horizontal length of the vector (north, east).
		/// </summary>
		public double Length2D
		{
			get { return Math.Sqrt(m_Vector[0] * m_Vector[0] + m_Vector[1] * m_Vector[1]); }
		}

		/// <summary>
		/// The length of the vector.
		/// </summary>
		public double Length3D
		{
			get { return Math.Sqrt(m_Vector * m_Vector); }
		}

		/// <summary>
		/// The horizontal standard deviation.
		/// </summary>
		public double Sdev2D
		{
			get { return Math.Sqrt(m_Covariance[0, 0] + m_Covariance[1, 1]); }
		}

		/// <summary>
		/// The standard deviation in three dimensions.
		/// </summary>
		public double Sdev3D
		{
			get { return Math.Sqrt(m_Covariance[0, 0] + m_Covariance[1, 1] + m_Covariance[2, 2]); }
		}
		#endregion

		public object Clone()
		{
			DAPosition clone = (DAPosition)MemberwiseClone();
			clone.m_Vector = (m_Vector == null) ? null : (Vector)m_Vector.Clone();
			clone.m_Covariance = (m_Covariance == null) ? null : (SymmetricMatrix)m_Covariance.Clone();
			return clone;
		}
	}

	/// <summary>
	/// The positions a data analysis module delivers at one time.
	/// </summary>
	[Serializable]
	public class DAPositions : ICloneable
	{
		private List<DAPosition> m_BestVectors = new List<DAPosition>();

		/// <summary>
		/// The best position of each station.
		/// </summary>
		public List<DAPosition> BestVectors
		{
			get { return m_BestVectors; }
		}

		public object Clone()
		{
			DAPositions clone = new DAPositions();
			foreach (DAPosition position in m_BestVectors)
				clone.m_BestVectors.Add(position == null ? null : (DAPosition)position.Clone());
			return clone;
		}
	}

	/// <summary>
	/// A baseline between two stations computed by a data analysis module.
	/// </summary>
	[Serializable]
	public class DABaseline
	{
		public DABaseline Clone()
		{
			return (DABaseline)MemberwiseClone();
		}
	}
}
