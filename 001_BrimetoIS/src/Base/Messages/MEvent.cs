using System;
using Brimeto.IS.Logging;
using Brimeto.IS.Base.Traits;
using Brimeto.IS.Base.Notifier;

namespace Brimeto.IS.Base.Messages
{
    /// <summary>
    /// Carries one logged text item between modules.
    /// </summary>
    [Serializable]
    public class MEvent : MBaseMessage
    {
        private TextLogItem m_LogItem;

        /// <summary>
        /// Enables access to the logged event.
        /// </summary>
        public TextLogItem LogItem
        {
            get{ return m_LogItem;}
        }

        /// <summary>
        /// Construct a new event message
        /// </summary>
        /// <param name="item">The log item in the message</param>
        public MEvent(TextLogItem item)
        {
            m_LogItem = item;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="original">The original</param>
        public MEvent(MEvent original) : base(original)
        {
            // The log item must be non-null here because it is cloned without a check. The
            // one-argument constructor stores its item as given.
            m_LogItem = original.m_LogItem.Clone();
        }

        /// <summary>
        /// Clones this message.
        /// </summary>
        /// <returns>A copy of the event</returns>
        public override object Clone()
        {
            return new MEvent(this);
        }
    }
}
