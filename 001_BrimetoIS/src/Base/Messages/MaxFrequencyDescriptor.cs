using System;
using System.Collections;
using Brimeto.IS.Base.GNSS;
using System.Collections.Generic;

namespace Brimeto.IS.Base.Messages
{

	/// <summary>
	/// Defines a list of Frequencies that can be provided by a specific data source.
	/// </summary>
    public class MaxFrequencyDescriptor
	{
        /// <summary>
        /// Number of different frequencies.
        /// </summary>
        public int NumberOfFrequencies
        {
            get
            {
                // Guards against the setter having assigned null; a null list reports zero
                // frequencies.
                if (m_AvailableFrequencyTypes != null)
                    return m_AvailableFrequencyTypes.Count;
                else
                    return 0;
            }
        }

        /// <summary>
        /// FrequencyAndTrackType values are compared by Contains in Update and ContainsFrequency,
        /// so duplicate detection depends on that type's equality.
        /// </summary>
        private List<FrequencyAndTrackType> m_AvailableFrequencyTypes = new List<FrequencyAndTrackType>();

        public List<FrequencyAndTrackType> AvailableFrequencyTypes
        {
            get { return m_AvailableFrequencyTypes; }
            set { m_AvailableFrequencyTypes = value; }
        }

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public MaxFrequencyDescriptor()
        {
        }

        /// <summary>
        /// Copy Constructor.
        /// </summary>
        /// <param name="src">Source Object.</param>
        public MaxFrequencyDescriptor(MaxFrequencyDescriptor src)
        {
            // Adds the same element references, so the copy is only as deep as
            // FrequencyAndTrackType is a value type. A null source list throws.
            foreach (FrequencyAndTrackType ftk in src.AvailableFrequencyTypes)
            {
                m_AvailableFrequencyTypes.Add(ftk);
            }
        }

        /// <summary>
        /// Serialization Constructor.
        /// </summary>
        public MaxFrequencyDescriptor( System.Runtime.Serialization.SerializationInfo info,string str)
        {
            // The layout is the element count at index 0, followed by one Combined value per
            // frequency.
            int[] intArray = (int[])info.GetValue(str+"Ft",typeof(int[]));

            // Trusts intArray[0]. A count larger than the array length minus one throws
            // IndexOutOfRangeException.
            for (int i=0; i<intArray[0]; i++)
            {
                FrequencyAndTrackType ftk = new FrequencyAndTrackType();
                ftk.Combined = intArray[i+1];
                m_AvailableFrequencyTypes.Add(ftk);
            }
        }

        /// <summary>
        /// Serialization Method.
        /// </summary>
        /// <param name="info">Serialization Information Object.</param>
        /// <param name="str">Property Name Extension.</param>
        public void GetObjectData( System.Runtime.Serialization.SerializationInfo info, string str )
        {
            // Example: two frequencies are written as {2, c0, c1}, where c0 and c1 are their
            // Combined values.
            int[] intArray = new int[m_AvailableFrequencyTypes.Count + 1];
            intArray[0] = m_AvailableFrequencyTypes.Count;

            for (int i=0; i < m_AvailableFrequencyTypes.Count; i++)
            {
                FrequencyAndTrackType ftk = m_AvailableFrequencyTypes[i];
                intArray[i+1] = ftk.Combined;
            }
            info.AddValue(str+"Ft",intArray,typeof(int[]) );          
            return;
        }

        #region ICloneable Members

        /// <summary>
        /// Creates a copy of MaxFrequencyDescriptor.
        /// </summary>
        /// <returns>Deep copy of the element.</returns>
        public object Clone()
        {
            MaxFrequencyDescriptor cc = new MaxFrequencyDescriptor(this);
            return cc;
        }

        #endregion

        /// <summary>
        /// Merge other Blocks into this descriptor
        /// </summary>
        public void Update(IEnumerable freqBlock)
        {
            // Each element is cast to FrequencyData, so a block holding any other type throws
            // InvalidCastException. A pair already in the list is not added again.
            foreach (FrequencyData freq in freqBlock)
            {
                FrequencyAndTrackType ftk = new FrequencyAndTrackType();
                ftk.frType = freq.FreqType;
                ftk.trType = freq.TypeOfTracking;
                if (!this.m_AvailableFrequencyTypes.Contains(ftk))
                {
                    m_AvailableFrequencyTypes.Add(ftk);
                }
            }
        }

        /// <summary>
        /// Check if a provided Frequency is Available
        /// </summary>
        public bool ContainsFrequency(FrequencyAndTrackType freqType)
        {
            if (this.m_AvailableFrequencyTypes.Contains(freqType))
            {
                return true;
            }
            return false;
        }
    } // class MaxFrequencyDescriptor
}
