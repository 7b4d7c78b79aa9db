using System;
using Brimeto.IS.Base.Properties;
using Brimeto.IS.Base.Notifier;

namespace Brimeto.IS.Base.Messages
{
    /// <summary>
    /// Represents a message used to update the <see cref="IProductProperties"/> of received by the receiver (producer) of this message.
    /// </summary>
    [Serializable]
    public class MProductPropertiesUpdate : MBaseMessage 
    {
        /// <summary>
        /// Instantiate a Properties Update Message with a ProductProperties object
        /// </summary>
        /// <param name="prodProps">An IProductProperties interface referencing a ProductProperties object</param>
        public MProductPropertiesUpdate(IProductProperties prodProps)
        {
            m_NewProductProperties = prodProps;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="source"></param>
        public MProductPropertiesUpdate(MProductPropertiesUpdate source)
            : base(source)
        {
            // The properties are cloned so the copy and the source never share one object. A null
            // source reference is kept as null.
            if (source.NewProductProperties != null)
                m_NewProductProperties = (IProductProperties)source.NewProductProperties.Clone();
        }

        private IProductProperties m_NewProductProperties;

        /// <summary>
        /// Returns a reference to the ProductProperties object
        /// </summary>
        public IProductProperties NewProductProperties
        {
            get { return m_NewProductProperties; }
            // The setter stores the reference itself without cloning.
            set { m_NewProductProperties = value; }
        }
        /// <summary>
        /// create a clone of this MProductPropertiesUpdate object. Also clones internal copy of ProductProperties object.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // A deep copy through the copy constructor, so the clone's properties are independent
            // of this message.
            return new MProductPropertiesUpdate(this);
        }
    }
}
