using System;

namespace Brimeto.IS.Base.Messages
{
	/// <summary>
	/// This message transports filtered differential positions
	/// </summary>
	[Serializable()]
	public class MFilteredDiffDAPositions : MBaseMessage
	{
		private DAPositions m_Positions;
		public DAPositions Positions
		{
			get
			{
				return m_Positions;
			}
			set
			{
				m_Positions = value;
			}
		}

		/// <summary>
		/// Constructor with needed parameters
		/// </summary>
		/// <param name="positions">Positions to transport</param>
		public MFilteredDiffDAPositions(DAPositions positions)
		{
			m_Positions = (DAPositions)positions.Clone();
		}

		/// <summary>
		/// Copy Constructor
		/// </summary>
		/// <param name="source">The MFilteredDiffDAPositions message to clone</param>
		public MFilteredDiffDAPositions(MFilteredDiffDAPositions source)
			: base(source)
		{
			m_Positions = (DAPositions)source.Positions.Clone();
		}

		/// <summary>
		/// Override of the clone method
		/// </summary>
		/// <returns>The new cloned object</returns>
		public override object Clone()
		{
			return new MFilteredDiffDAPositions(this);
		}
	}
}
