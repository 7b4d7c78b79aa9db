/*
 * Serializable message that carries one integer station number; Clone builds a new instance
 * through the copy constructor, which passes the source to the base class and copies the number.
 */
using System;

namespace Brimeto.IS.Base.Messages
{
	[Serializable]
	public class MStationFound : MBaseMessage
	{
		#region Methods

		public MStationFound(Int32 foundStation)
		{
			m_FoundStation = foundStation;
		}

		public MStationFound(MStationFound source) : base(source)
		{
			m_FoundStation = source.FoundStation;
		}

		#endregion


		#region DataMembers

		private Int32 m_FoundStation;

		#endregion


		#region Overrides

		public override object Clone()
		{
			return new MStationFound(this);
		}

		#endregion

		#region Properties

		public Int32 FoundStation
		{
			get { return m_FoundStation; }
			set { m_FoundStation = value; }
		}
		#endregion
	}
}
