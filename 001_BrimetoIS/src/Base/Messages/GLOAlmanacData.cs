/*
 * Carries one almanac record as public fields; the constructor sets only SatNumber, and every
 * other field stays zero until a caller assigns it.
 */
namespace Brimeto.IS.Base.Messages
{
	using System;

	[Serializable()] public class GloAlmanacData
	{

		public short SatNumber;

		public ushort DayNumber;

		public System.Byte FDMAChannel;

		public double Eccentricity;

		public double ArgumentOfPedigree;

		public double OrbitPeriod;

		public double OrbitCorrTerm;

		public double LongOfFirstNode;

		public double TimeOfAscendNode;

		public double Inclination;

		public double ClockOffset;

		public Byte Health;
		    
		public GloAlmanacData(short  satNumber)
		{
			SatNumber = satNumber;
		}
	}
}
