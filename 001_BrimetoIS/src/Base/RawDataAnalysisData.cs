using System;
using System.Collections;
using System.Collections.Generic;

using Brimeto.IS.Base.GNSS;

namespace Brimeto.IS.Base
{
	/// <summary>
	/// The raw data analysis of one satellite: how long it is tracked, how often its data were bad
	/// or slipped, and the analysis result bits (see IRawDataAnalysisData).
	/// </summary>
	[Serializable]
	public class RawDataAnalysisData : IRawDataAnalysisData
	{
		#region private members
		private string m_SatName = string.Empty;
		private GPSTime m_TrackedSince;
		private bool m_BadData;
		private uint m_BadDataCounter;
		private uint m_CycleSlipsCounter;
		private TimeSpan m_DataOkSince;
		private BitArray m_AnalysisResult = new BitArray(0);
		private BitArray m_AnalysisEpochResult = new BitArray(0);
		private List<RawDataAnalysisBandData> m_AnalysisBandResult = new List<RawDataAnalysisBandData>();
		#endregion

		#region properties
		/// <summary>Name of the satellite.</summary>
		public string SatName
		{
			get { return m_SatName; }
			set { m_SatName = value; }
		}

		/// <summary>start of the tracking period</summary>
		public GPSTime TrackedSince
		{
			get { return m_TrackedSince; }
			set { m_TrackedSince = value; }
		}

		/// <summary>true while the signal is declared bad</summary>
		public bool BadData
		{
			get { return m_BadData; }
			set { m_BadData = value; }
		}

		///<summary>how often a signal was declared bad</summary>
		public uint BadDataCounter
		{
			get { return m_BadDataCounter; }
			set { m_BadDataCounter = value; }
		}

		/// <summary>if a cycleslip occured this counter is incremented</summary>
		public uint CycleSlipsCounter
		{
			get { return m_CycleSlipsCounter; }
			set { m_CycleSlipsCounter = value; }
		}

		/// <summary>timespan the data are in use since</summary>
		public TimeSpan DataOkSince
		{
			get { return m_DataOkSince; }
			set { m_DataOkSince = value; }
		}

		/// <summary>Bits of the analysis result.</summary>
		public BitArray AnalysisResult
		{
			get { return m_AnalysisResult; }
			set { m_AnalysisResult = value; }
		}

		/// <summary>Bits of the analysis result of the last epoch.</summary>
		public BitArray AnalysisEpochResult
		{
			get { return m_AnalysisEpochResult; }
			set { m_AnalysisEpochResult = value; }
		}

		/// <summary>The analysis result of each frequency band.</summary>
		public List<RawDataAnalysisBandData> AnalysisBandResult
		{
			get { return m_AnalysisBandResult; }
			set { m_AnalysisBandResult = value; }
		}
		#endregion
	}

	/// <summary>
	/// The raw data analysis of one frequency band of a satellite: code and phase flags.
	/// </summary>
	[Serializable]
	public class RawDataAnalysisBandData
	{
		#region private members
		private FrequencyType m_FreqType;
		private TrackType m_CodeType;
		private BitArray m_CodeFlags = new BitArray(0);
		private BitArray m_PhaseFlags = new BitArray(0);
		#endregion

		#region properties
		public FrequencyType FreqType
		{
			get { return m_FreqType; }
			set { m_FreqType = value; }
		}

		public TrackType CodeType
		{
			get { return m_CodeType; }
			set { m_CodeType = value; }
		}

		public BitArray CodeFlags
		{
			get { return m_CodeFlags; }
			set { m_CodeFlags = value; }
		}

		public BitArray PhaseFlags
		{
			get { return m_PhaseFlags; }
			set { m_PhaseFlags = value; }
		}
		#endregion
	}

	/// <summary>
	/// The list of RawDataAnalysisData.
	/// </summary>
	[Serializable]
	public class RawDataAnalysisList : CollectionBase
	{
		/// <summary>
		/// Add a RawDataAnalysisData object.
		/// </summary>
		public RawDataAnalysisData Add(RawDataAnalysisData data)
		{
			List.Add(data);
			return data;
		}

		/// <summary>
		/// Gets and Sets the raw data analysis of a satellite.
		/// </summary>
		public RawDataAnalysisData this[int i]
		{
			get { return (RawDataAnalysisData)InnerList[i]; }
			set { List[i] = value; }
		}
	}
}
