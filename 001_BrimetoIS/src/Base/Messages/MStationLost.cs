/*
 * Serializable message that carries one integer station number; Clone builds a new instance
 * through the copy constructor, which passes the source to the base class and copies the number.
 */
using System;

namespace Brimeto.IS.Base.Messages
{
	[Serializable]
	public class MStationLost : MBaseMessage
	{
		#region Methods

		public MStationLost(Int32 lostStation)
		{
			m_LostStation = lostStation;
		}

		public MStationLost(MStationLost source) : base(source)
		{
			m_LostStation = source.LostStation;
		}

		#endregion


		#region DataMembers

		private Int32 m_LostStation;

		#endregion


		#region Overrides

		public override object Clone()
		{
			return new MStationLost(this);
		}

		#endregion

		#region Properties

		public Int32 LostStation
		{
			get { return m_LostStation; }
			set { m_LostStation = value; }
		}
		#endregion
	}
}
