namespace Brimeto.IS.Base.Messages
{
    using System;

    /// <summary>
    /// Message to inform everybody that a Tsc2 or Cdc+ Controller received a new CSB.
    /// </summary>
    /// <remarks>
    /// Class to inform interested consumers about changes of CSD Container contents that are linked to the device the
    /// message was produced by.
    /// </remarks>
    public class MCSDContainerChanged : MBaseMessage
    {
        #region Properties

        /// <summary>
        /// CSIB Container as string
        /// </summary>
        public string CSIBString
        {
            get { return m_CSIBString; }
        }

        #endregion Properties

        private string m_CSIBString;

		#region Constructor/Destructor

		/// <summary>
		/// The string is stored as given, with no null check; the copy constructor then throws on a
		/// null string.
		/// </summary>
		public MCSDContainerChanged(string csibString)
		{
			m_CSIBString = csibString;
		}

        public MCSDContainerChanged(MCSDContainerChanged source) :
            base(source)
        {
            // string.Clone returns the same instance, which is fine because strings are immutable.
            // The base copy constructor carries over the trace route.
            m_CSIBString = (string)source.CSIBString.Clone();
		}

		#endregion
        
		#region ICloneable Members

		public override object Clone()
		{
            MCSDContainerChanged cloned = new MCSDContainerChanged(this);
			return cloned;
		}

		#endregion
	}
}
