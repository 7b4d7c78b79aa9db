/*
 * Message wrapper that carries one antenna reference point descriptor and refuses null at
 * construction.
 */
namespace Brimeto.IS.Base.Messages
{
	using System;

	/// <summary>
	/// Object Description MAntennaReferencePointDescriptor.
	/// </summary>
	/// <remarks>
	/// Class for a Antenna Reference Point Descriptor
	/// </remarks>
    [Serializable()]
    public class MAntennaReferencePointDescriptor : MBaseMessage
    {
        private AntennaReferencePointDescriptor m_ArpDescr;

        public AntennaReferencePointDescriptor ArpDescr
        {
            get { return m_ArpDescr; }
        }

        public MAntennaReferencePointDescriptor(AntennaReferencePointDescriptor arpDescr)
        {
            // Rejecting null here means ArpDescr and Clone can use the descriptor without
            // checking.
            if (arpDescr == null)
            {
                throw new System.ArgumentNullException("arpDescr");
            }
            m_ArpDescr = arpDescr;
        }

        #region ICloneable Members

        /// <summary>
        /// The clone gets its own copy of the descriptor but is built through the one-argument
        /// constructor, so it starts with an empty trace route list instead of the source's.
        /// </summary>
        public override object Clone()
        {
            return new MAntennaReferencePointDescriptor((AntennaReferencePointDescriptor)m_ArpDescr.Clone());
        }

        #endregion
    }
}
