using System;

namespace Brimeto.IS.Base.Messages
{
	/// <summary>
	/// This message transports a position
	/// </summary>
	[Serializable()]
	public class MDAPosition : MBaseMessage
	{
		private DAPosition m_Position;
		public DAPosition Position
		{
			get
			{
				return m_Position;
			}
			set
			{
				m_Position = value;
			}
		}

		/// <summary>
		/// Constructor with needed parameters
		/// </summary>
		/// <param name="position">Position to transport</param>
		public MDAPosition(DAPosition position)
		{
			m_Position = (DAPosition) position.Clone();
		}

		/// <summary>
		/// Copy Constructor
		/// </summary>
		/// <param name="source">The MDAPosition message to clone</param>
		public MDAPosition(MDAPosition source)
			: base(source)
		{
			m_Position = (DAPosition)source.Position.Clone();
		}

		/// <summary>
		/// Override of the clone method
		/// </summary>
		/// <returns>The new cloned object</returns>
		public override object Clone()
		{
			return new MDAPosition(this);
		}
	}

	/// <summary>
	/// This message transports positions
	/// </summary>
	[Serializable()]
	public class MDAPositions : MBaseMessage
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
		public MDAPositions(DAPositions positions)
		{
			if (positions != null)
			{
				m_Positions = (DAPositions)positions.Clone();
			}
		}

		/// <summary>
		/// Copy Constructor
		/// </summary>
		/// <param name="source">The MDAPositions message to clone</param>
		public MDAPositions(MDAPositions source)
			: base(source)
		{
			if (source.Positions != null) 
			{
				m_Positions = (DAPositions)source.Positions.Clone();
			}
		}

		/// <summary>
		/// Override of the clone method
		/// </summary>
		/// <returns>The new cloned object</returns>
		public override object Clone()
		{
			return new MDAPositions(this);
		}
	}


	/// <summary>
	/// These subclasses differ from MDAPositions only by type, and each Clone keeps the subtype.
	/// </summary>
	[Serializable()]
	public class MDAPositions_BW_Open : MDAPositions
	{
		public MDAPositions_BW_Open(DAPositions positions)
			: base(positions)
		{

		}

		public MDAPositions_BW_Open(MDAPositions_BW_Open source)
			: base(source)
		{
			
		}

		public override object Clone()
		{
			return new MDAPositions_BW_Open(this);
		}
	}

	[Serializable()]
	public class MDAPositions_BW_Controlled : MDAPositions
	{
		public MDAPositions_BW_Controlled(DAPositions positions)
			: base(positions)
		{

		}

		public MDAPositions_BW_Controlled(MDAPositions_BW_Controlled source)
			: base(source)
		{

		}

		public override object Clone()
		{
			return new MDAPositions_BW_Controlled(this);
		}
	}

	[Serializable()]
	public class MDAPositions_BW_Restricted : MDAPositions
	{
		public MDAPositions_BW_Restricted(DAPositions positions)
			: base(positions)
		{

		}

		public MDAPositions_BW_Restricted(MDAPositions_BW_Restricted source)
			: base(source)
		{

		}

		public override object Clone()
		{
			return new MDAPositions_BW_Restricted(this);
		}
	}
}
