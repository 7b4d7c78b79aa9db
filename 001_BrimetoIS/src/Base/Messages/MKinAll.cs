using System;
using System.Collections.Generic;

namespace Brimeto.IS.Base.Messages
{
	/// <summary>
	/// This message transports the expected interval
	/// </summary>
	[Serializable()]
	public class MDAExpectedInterval : MBaseMessage
	{
		private double m_Interval;
		public double Interval
		{
			get
			{
				return m_Interval;
			}
			set
			{
				m_Interval = value;
			}
		}

		/// <summary>
		/// Constructor with needed parameters
		/// </summary>
		/// <param name="interval">Interval</param>
		public MDAExpectedInterval(double interval)
		{
			m_Interval = interval;
		}
		/// <summary>
		/// Copy Constructor
		/// </summary>
		/// <param name="source">MDAExpectedInterval message to clone</param>
		public MDAExpectedInterval(MDAExpectedInterval source) : base(source)
		{
			m_Interval = source.Interval;
		}
		/// <summary>
		/// Override of the clone method
		/// </summary>
		/// <returns>The new cloned object</returns>
		public override object Clone()
		{
			return new MDAExpectedInterval(this);
		}
	}

	/// <summary>
	/// This message transports new vectors
	/// </summary>
	[Serializable()]
	public class MDANewVectors : MBaseMessage
	{
		private List<DABaseline> m_Vectors = new List<DABaseline>();
		public List<DABaseline> Vectors
		{
			get
			{
				return m_Vectors;
			}
			set
			{
				m_Vectors = value;
			}
		}
		/// <summary>
		/// Constructor with needed parameters
		/// </summary>
		/// <param name="list">New Vectors</param>
		public MDANewVectors(List<DABaseline> list)
		{
			m_Vectors.AddRange(list);
		}
		/// <summary>
		/// Copy Constructor
		/// </summary>
		/// <param name="newVec">MDANewVectors message to clone</param>
		public MDANewVectors(MDANewVectors newVec) : base(newVec)
		{
			foreach (DABaseline baseL in newVec.Vectors)
			{
				m_Vectors.Add(baseL.Clone());
			}
		}
		/// <summary>
		/// Override of the clone method
		/// </summary>
		/// <returns>The new cloned object</returns>
		public override object Clone()
		{
			return new MDANewVectors(this);
		}
	}
}
