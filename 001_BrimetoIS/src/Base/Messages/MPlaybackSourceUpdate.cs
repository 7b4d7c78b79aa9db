using System;

namespace Brimeto.IS.Base.Messages
{
    /// <summary>
    /// Play back source has been updated
    /// </summary>
    [Serializable]
    public class MPlaybackSourceUpdate : MBaseMessage
    {
        /// <summary>
        /// Start and end of the playback data. Both are stored as given, with no check that From is
        /// before To.
        /// </summary>
        private DateTime m_From;
        private DateTime m_To;
        private String m_Source;

        /// <summary>
        /// Gets the from time
        /// </summary>
        public DateTime From
        {
            get { return m_From; }
        }

        /// <summary>
        /// Gets the to time
        /// </summary>
        public DateTime To
        {
            get { return m_To; }
        }

        /// <summary>
        /// Gets the source
        /// </summary>
        public String Source
        {
            get { return m_Source; }
        }

        /// <summary>
        /// Initializes the message
        /// </summary>
        /// <param name="from">Start time of the data</param>
        /// <param name="to">End time of the data</param>
        /// <param name="source">Source where the data is located</param>
        public MPlaybackSourceUpdate(DateTime from, DateTime to, String source)
        {
            m_From = from;
            m_To = to;
            m_Source = source;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="source">The source from which the copy should be made.</param>
        public MPlaybackSourceUpdate(MPlaybackSourceUpdate source)
            : base(source)
        {
            // DateTime is a value type and the string is immutable, so plain assignment already
            // gives an independent copy.
            m_From = source.From;
            m_To = source.To;
            m_Source = source.Source;
        }

        #region ICloneable Members

        /// <summary>
        /// Clones this object, all of its members, and all of its member objects.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public override object Clone()
        {
            MPlaybackSourceUpdate res = new MPlaybackSourceUpdate(this);
            return res;
        }
        #endregion
    }
}
