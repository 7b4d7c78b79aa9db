using System;

namespace Brimeto.IS.Base.Messages
{

	/// <summary>
	/// MAntennaAndReceiverDescriptor provides antenna and receiver information.
	/// </summary>
    [Serializable()]
    public class MAntennaAndReceiverDescriptor : MBaseMessage
	{
        /// <summary>
        /// May be null, since the constructor does not check it; Clone then throws.
        /// </summary>
        private AntennaAndReceiverDescriptor m_AntRecDescr;

        /// <summary>
        /// Creates a copy of MAntennaAndReceiverDescriptor.
        /// </summary>
        /// <returns>Deep copy of the element</returns>
        public override object Clone()
        {
            // The clone wraps a cloned descriptor but starts with an empty trace route, because
            // the constructor used here does not copy the route.
            return new MAntennaAndReceiverDescriptor((AntennaAndReceiverDescriptor)m_AntRecDescr.Clone());
        }

        /// <summary>
        /// Public constructor.
        /// </summary>
        /// <param name="antRecDescr">The address of an object of type AntennaAndReceiverDescriptor.</param>
        public MAntennaAndReceiverDescriptor(AntennaAndReceiverDescriptor antRecDescr)
        {
            // Stores the reference that was passed in, so the caller and the message share one
            // descriptor object.
            m_AntRecDescr = antRecDescr;
        }

        /// <summary>
        /// The AntennaAndReceiverDescriptor object.
        /// </summary>
        /// <value>An AntennaAndReceiverDescriptor object.</value>
        public AntennaAndReceiverDescriptor AntRecDescr
        {
            get { return m_AntRecDescr; }
        }

	}
}
